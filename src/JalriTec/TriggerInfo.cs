/*
 * Plain data describing a target for an animator state: a transform with an offset, an avatar body
 * part, and rotation timing values.
 */
using UnityEngine;

namespace JalriTec
{
    public class TriggerInfo
    {
        public string stateName = string.Empty;
        public Transform transform;
        public AvatarTarget avatarTarget = AvatarTarget.RightHand;
        public bool doMatchTarget = false;
        public float rot_maxTime = 0.5f;
        public float rot_speed = 1.0f;
        public bool doRotationToTarget = false;
        public Quaternion startRotation;
        public Quaternion targetRotation;
        public float rot_time = 0.0f;
        public Vector3 pos_offset = Vector3.zero;
        public Vector3 CatchPosition = Vector3.zero;

        public Vector3 position
        {
            get
            {
                // A missing or destroyed transform yields the origin instead of throwing.
                // Otherwise the offset is added in world space, so a transform at (1,0,0) with
                // offset (0,2,0) gives (1,2,0).
                if (!transform)
                {
                    return Vector3.zero;
                }
                else
                {
                    return transform.position + pos_offset;
                }
            }
        }

        /// <summary>
        /// Lets callers write if (info) as a null check.
        /// </summary>
        public static implicit operator bool(TriggerInfo exists)
        {
            return exists != null;
        }
    }
}
