/*
 * Handles a ledge jump-over for a third-person character. condition stores its result in
 * m_ConditionPassed, and get_info_text reads that stored result, so the prompt only appears after
 * condition has passed. When 'use' is pressed, start builds a ledge line shifted toward the
 * character's side and picks the foot and position offset for target matching. It then freezes
 * movement and lerps the character's rotation; the OnLerpEnd callback sets the animator bool and
 * rotations and enables root motion. onMatchTargetStart then disables physics, and end restores
 * movement, physics and the animator bool.
 */
using UnityEngine;

namespace JalriTec
{
    /// <summary>
    /// This trigger do the character jump over the ledge.
    /// IMPORTANT: Character can only jump over from the front side of the ledge (not from behind). You must bear it in mind when designing levels.
    /// </summary>
    public class JumpOverTrigger : Trigger
    {
        /// <summary>
        /// Turn character to the ledge before jump over it
        /// </summary>
        [Tooltip("Turn character to ledge and jump over.")]
        public bool turnToLedge = false;

        //--------------------------------------------
        private void Start()
        {
            this.initialize();
        }
        //--------------------------------------------
        public override bool condition(TPCharacter character)
        {
            if (!character)
            {
                Debug.LogError("object cannot be null! < " + this.ToString() + ">");
                return false;
            }

            // With turnToLedge, a facing-angle test toward the closest point on the ledge line
            // replaces base.condition. For example, if the closest point lies directly to the
            // character's right, the angle is 90 and passes only if angleCondition is at least 90.
            if (turnToLedge && Target)
            {
                Vector3 fwd = character.transform.forward;
               
                Vector3? closestPt = this.closestPoint(character.transform.position);
                
                Vector3 dir = (closestPt.Value - character.transform.position);
                // Height is flattened so a ledge above or below the character does not widen the
                // angle: a point 1 ahead and 1 up would otherwise give 45 degrees instead of 0.
                dir.y = 0;
                dir.Normalize();

                float angle = Vector3.Angle(fwd, dir);

                bool angleBelowThreshold = angle <= this.angleCondition;

                m_ConditionPassed = character.isGroundMode && angleBelowThreshold;
            }
            else
            {
                bool condition = base.condition(character);

                m_ConditionPassed = character.isGroundMode && condition;
            }

            return m_ConditionPassed;
        }

        public override string get_info_text(TPCharacter character)
        {
            if (!character)
            {
                Debug.LogError("object cannot be null! < " + this.ToString() + ">");
                return "ERROR";
            }

            // This returns the result of the most recent condition call, not a fresh check.
            if (m_ConditionPassed)
            {
                return "Press 'Use' to jump over";
            }

            return string.Empty;
        }
        //--------------------------------------------
        public override bool start(TPCharacter character, IKHelper limbsIK, bool use, bool jump, float v, float h)
        {
            if (!character)
            {
                Debug.LogError("object cannot be null! < " + this.ToString() + ">");
                return false;
            }

            if (!Target)
            {
                Debug.LogWarning("trigger target not assigned! < " + this.ToString() + ">");
                return false;
            }

            // Without the use input nothing is set up, so callers can poll this every frame.
            if (!use)
                return false;

            if (turnToLedge)
            {
                Vector3? closestPt = this.closestPoint(character.transform.position);
                Vector3 dir = (closestPt.Value - character.transform.position);
                dir.y = 0;
                dir.Normalize();

                Vector3 pt1, pt2;
                // Half the target's local depth, passed negated below so the line moves by half
                // the depth. For example, a localScale.z of 2 shifts it 1 unit.
                float zoffset = Target.localScale.z * 0.5f;
                // With the negated offset, reverse moves the line toward +forward and no reverse
                // moves it toward -forward. In both cases the line lands on the face nearest the
                // character.
                bool reverse = Vector3.Dot(Target.forward, dir) < 0;
                this._calculatePoints(Target, out pt1, out pt2, -zoffset, reverse);

                Vector3 charPos = character.transform.position;
                // This is the point on the shifted ledge line nearest the character, used below as
                // the match-target position.
                Vector3 closestLineLedge = MathUtils.GetClosestPoint2Line(pt1, pt2, ref charPos);

                // The left foot is chosen only when this point exactly equals
                // character.ledge.leftPoint; any other result, however close, selects the right
                // foot.
                if (closestLineLedge == character.ledge.leftPoint)
                    m_TriggerInfo.avatarTarget = AvatarTarget.LeftFoot;//from LEFT  (on terrain)
                else
                    m_TriggerInfo.avatarTarget = AvatarTarget.RightFoot;//from RIGHT (on terrain)

                m_TriggerInfo.transform = Target;
                // Stored relative to Target so the match position follows the target transform.
                m_TriggerInfo.pos_offset = (closestLineLedge - Target.position);
                m_TriggerInfo.stateName = "Base Layer.TRIGGERS.JumpOver";

                // Movement and velocity are cleared before the rotation lerp so the character does
                // not drift away from the computed match point.
                character.disableMove = true;
                character.rigidBody.velocity = Vector3.zero;
                m_TriggerInfo.doMatchTarget = true;

                // Runs when the rotation lerp finishes and clears itself, so it fires once per
                // start call.
                character.OnLerpEnd = () =>
                {
                    character.animator.SetBool(HashIDs.JumpOverBool, true);
                    // dir is the flattened direction captured when start ran, not recomputed when
                    // the lerp ends.
                    Quaternion targetRot = Quaternion.LookRotation(dir);

                    m_TriggerInfo.targetRotation = targetRot;
                    m_TriggerInfo.startRotation = character.transform.rotation;

                    character.triggerRootMotion = true;
                    character.OnLerpEnd = null;
                };

                Quaternion endRot = Quaternion.LookRotation(dir);
                // Forward amount is capped at 0.5 for the lerp, so a running character enters it
                // no faster than half speed.
                float currvel = Mathf.Min(character.forwardAmount, 0.5f);
                character.lerpToTransform(null, endRot, 0, 0.2f, currvel, false, false);
            }
            else
            {
                Vector3 pt1, pt2;
                float zoffset = Target.localScale.z * 0.5f;
                // Without turnToLedge, the offset side comes from the switchTargetDirection
                // setting rather than from where the character stands.
                this._calculatePoints(Target, out pt1, out pt2, -zoffset, this.switchTargetDirection);

                Vector3 charPos = character.transform.position;
                Vector3 closestLineLedge = MathUtils.GetClosestPoint2Line(pt1, pt2, ref charPos);

                if (closestLineLedge == character.ledge.leftPoint)
                    m_TriggerInfo.avatarTarget = AvatarTarget.LeftFoot;//from LEFT  (on terrain)
                else
                    m_TriggerInfo.avatarTarget = AvatarTarget.RightFoot;//from RIGHT (on terrain)

                m_TriggerInfo.transform = Target;
                m_TriggerInfo.pos_offset = (closestLineLedge - Target.position);
                m_TriggerInfo.stateName = "Base Layer.TRIGGERS.JumpOver";

                character.disableMove = true;
                character.rigidBody.velocity = Vector3.zero;
                m_TriggerInfo.doMatchTarget = true;

                character.OnLerpEnd = () =>
                {
                    character.animator.SetBool(HashIDs.JumpOverBool, true);
                    // Only the target's yaw is kept, turned 180 degrees when switchTargetDirection
                    // is set, so the jump faces the configured side.
                    Quaternion triggerRot = Target.rotation;
                    Vector3 trigEuler = triggerRot.eulerAngles;
                    trigEuler.z = 0;
                    trigEuler.x = 0;
                    if (this.switchTargetDirection)
                        trigEuler.y += 180;

                    Quaternion targetRot = Quaternion.Euler(trigEuler);

                    m_TriggerInfo.targetRotation = targetRot;
                    m_TriggerInfo.startRotation = character.transform.rotation;

                    character.triggerRootMotion = true;
                    character.OnLerpEnd = null;
                };
                
                // The lerp end rotation uses this trigger's own transform yaw, not Target's, and
                // ignores switchTargetDirection.
                Quaternion rot = this.transform.rotation;
                Vector3 eulerRot = rot.eulerAngles;
                eulerRot.z = 0;
                eulerRot.x = 0;

                Quaternion endRot = Quaternion.Euler(eulerRot);
                float currvel = Mathf.Min(character.forwardAmount, 0.5f);
                character.lerpToTransform(null, endRot, 0, 0.2f, currvel, false, false);
            }

            return true;
        }
        //--------------------------------------------
        public override void end(TPCharacter character, IKHelper limbsIK)
        {
            if (!character)
            {
                Debug.LogError("object cannot be null! < " + this.ToString() + ">");
                return;
            }

            if (!Target)
            {
                Debug.LogWarning("trigger target not assigned! < " + this.ToString() + ">");
                return;
            }

            // end clears the flags that start and the lerp callback set, returning control to
            // normal movement.
            character.triggerRootMotion = false;
            character.disableMove = false;

            character.enablePhysics();

            character.animator.SetBool(HashIDs.JumpOverBool, false);
        }
        //--------------------------------------------
        public override void onMatchTargetStart(TPCharacter character, IKHelper limbsIK)
        {
            if (!character)
            {
                Debug.LogError("object cannot be null! < " + this.ToString() + ">");
                return;
            }

            // Physics is turned off only once matching begins, so it happens after the rotation
            // lerp has finished.
            character.disablePhysics(true, true, true);
           
            // rot_time is reset so the rotation toward targetRotation starts from zero each jump.
            m_TriggerInfo.doRotationToTarget = true;
            m_TriggerInfo.rot_time = 0;

            base.onMatchTargetStart(character, limbsIK);
        }
        //--------------------------------------------
        public override Vector3? closestPoint(Vector3 toPoint)
        {
            if (!Target)
            {
                Debug.LogError("object cannot be null! < " + this.ToString() + ">");
                return null;
            }

            Transform trigger = this.Target;

            // The ledge line spans the target's world width along its right axis. For example, a
            // target at the origin with scale x 4 and right = +X gives a line from (-2,0,0) to
            // (2,0,0).
            float fwidth = trigger.lossyScale.x;
            float hwidth = fwidth * 0.5f;
            

            Vector3 pt1 = trigger.position - (trigger.right * hwidth);
            Vector3 pt2 = trigger.position + (trigger.right * hwidth);

            return MathUtils.GetClosestPoint2Line(pt1, pt2, ref toPoint);
        }

        //--------------------------------------------
        private void _calculatePoints(Transform xform, out Vector3 pt1, out Vector3 pt2, float zoffset, bool reversed = false)
        {
            float fwidth = xform.lossyScale.x;
            float hwidth = fwidth * 0.5f;
            
            pt1 = xform.position - (xform.right*hwidth);
            pt2 = xform.position + (xform.right*hwidth);

            // The same width line as closestPoint, then both ends are pushed along forward or
            // -forward by zoffset.
            Vector3 offsetDir = reversed ? -xform.forward : xform.forward;
            
            pt1 = pt1 + offsetDir * zoffset;
            pt2 = pt2 + offsetDir * zoffset;
        }
    }
}
