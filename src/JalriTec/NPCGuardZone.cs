using System.Collections.Generic;
using UnityEngine;

namespace JalriTec
{
    /// <summary>
    /// A zone and the NPCs that guard it. A bot (the game's BotBehaviorController) joins with its
    /// NPCScript.
    /// </summary>
    public class NPCGuardZone : MonoBehaviour
    {
        public List<NPCScript> npc_list = new List<NPCScript>();

        public void addIntoNPC(BotBehaviorController bot)
        {
            NPCScript npc = bot.GetComponent<NPCScript>();
            if (npc)
            {
                npc_list.Add(npc);
            }
        }

        public void removeFromNPC(BotBehaviorController bot)
        {
            npc_list.Remove(bot.GetComponent<NPCScript>());
        }
    }
}
