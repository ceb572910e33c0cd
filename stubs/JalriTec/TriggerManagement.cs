// Stand-in for the character kit's TriggerManagement, which plays the level Triggers the character stands
// in: a plain stand-in, as the animator states that time a trigger's action are not here. update starts
// the trigger whose volume the character has entered when its condition holds and start takes the Use
// input, and ends it at the next update or when it is broken, raising OnTriggerEnd either way.
using UnityEngine;

namespace JalriTec
{
    public class TriggerManagement : MonoBehaviour
    {
        public VoidFunc OnTriggerStart, OnTriggerEnd, OnBreakLedge;

        Trigger m_Entered;
        Trigger m_Active;

        void OnTriggerEnter(Collider other)
        {
            Trigger trigger = other.GetComponent<Trigger>();
            if (trigger)
            {
                m_Entered = trigger;
            }
        }

        void OnTriggerExit(Collider other)
        {
            if (other.GetComponent<Trigger>() == m_Entered)
            {
                m_Entered = null;
            }
        }

        public void update(float h, float v, bool use, bool jump, bool allowSideInput = true)
        {
            TPCharacter character = GetComponent<TPCharacter>();
            if (m_Active)
            {
                breakTrigger();
            }
            else if (m_Entered && m_Entered.condition(character) && m_Entered.start(character, null, use, jump, v, h))
            {
                m_Active = m_Entered;
                if (OnTriggerStart != null)
                {
                    OnTriggerStart();
                }
            }
        }

        public void breakTrigger()
        {
            if (m_Active)
            {
                m_Active.end(GetComponent<TPCharacter>(), null);
                m_Active = null;
                if (OnTriggerEnd != null)
                {
                    OnTriggerEnd();
                }
            }
        }

        public void breakFromLedge()
        {
            GetComponent<Animator>().SetBool(HashIDs.OnLedgeBool, false);
            if (OnBreakLedge != null)
            {
                OnBreakLedge();
            }
        }
    }
}
