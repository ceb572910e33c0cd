using UnityEngine;

public class PlayerIKRotate: MonoBehaviour
{

    public GameObject target;
    public Animator playerAnimator;
    public Vector3 offset;
    Transform chest;
    // Use this for initialization
    void Start()
    {
        chest = playerAnimator.GetBoneTransform(HumanBodyBones.Chest);
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Running in LateUpdate overrides the pose the Animator wrote this frame. Multiplying on
        // the right applies offset in the chest's local axes.
        chest.LookAt(target.transform);
        chest.rotation = chest.rotation * Quaternion.Euler(offset);
    }
}
