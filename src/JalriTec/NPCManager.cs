using System.Collections.Generic;
using UnityEngine;

namespace JalriTec
{
    /// <summary>
    /// Knows the scene's NPCs and the guard zones the player is in.
    /// </summary>
    public class NPCManager : MonoBehaviour
    {
        public Player m_Player;
        public NPCScript[] npcs = new NPCScript[0];
        public List<NPCGuardZone> currentZones = new List<NPCGuardZone>();

        void Start()
        {
            resetNPCScriptData();
        }

        /// <summary>
        /// Collects the NPCs again, e.g. after a player became one or left.
        /// </summary>
        public void resetNPCScriptData()
        {
            npcs = FindObjectsOfType<NPCScript>();
        }

        /// <summary>
        /// Fills result with the active NPCs within range of position and within angle degrees of
        /// forward.
        /// </summary>
        public void CollectNpcsInRangeAngle(float range, float angle, Vector3 position, Vector3 forward, List<ICharacterProperties> result)
        {
            result.Clear();
            foreach (NPCScript npc in npcs)
            {
                if (!npc || !npc.gameObject.activeSelf)
                {
                    continue;
                }

                Vector3 toNpc = npc.position - position;
                if (toNpc.magnitude <= range && Vector3.Angle(forward, toNpc) <= angle)
                {
                    result.Add(npc);
                }
            }
        }
    }
}
