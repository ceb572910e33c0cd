/*
 * Hands an Equipment to the first collider on the player layer that carries an IEquipable, and
 * spins the holder until then. Once handed over, the set flag makes every later trigger return
 * early.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JalriTec
{
    public class EquipmentHolder : MonoBehaviour
    {

        public Equipment equipment;

        public float displayRotateSpeed = 32;
        private float m_CurrentRotation;

        void Awake()
        {
            equipment.initialize();
        }

        void OnTriggerEnter(Collider collider)
        {
            if (equipment.set) {
                return;
            }

            if (collider.gameObject.layer == LayerMask.NameToLayer("PlayerLayer"))
            {
                IEquipable equipable = collider.GetComponent<IEquipable>();
                if (equipable != null) {
                    equipable.setEquipment(equipment);
                    equipment.set = true;
                }
            }
        }

        void Update()
        {
            // This is a per-frame angle in degrees, not a running total. At 32 and 60 fps, each
            // frame turns the object about 0.53 degrees around its local X axis.
            m_CurrentRotation = Time.deltaTime * displayRotateSpeed;
            transform.rotation *= Quaternion.AngleAxis(m_CurrentRotation, Vector3.right);
        }
    }
}
