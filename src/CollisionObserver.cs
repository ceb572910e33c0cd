/*
 * Trigger relay on the storm zone. A Player entering or leaving sets HealthDecremental.isInRadius
 * and plays the matching sound. An NPC whose AiController is marked enemy gets isBotInRadius set
 * the same way.
 */
using UnityEngine;

public class CollisionObserver : MonoBehaviour {

    public HealthDecremental healthDec;
   
    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            healthDec.isInRadius = true;
            healthDec.PlayEnterSound();
        }
        if (other.CompareTag("NPC"))
        {
            // An NPC-tagged collider must carry an AiController, because the result is
            // dereferenced directly.
            if(other.gameObject.GetComponent<AiController>().isEnemy)
            {
                other.gameObject.GetComponent<AiController>().isBotInRadius = true;
            }
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            healthDec.isInRadius = false;
            healthDec.PlayExitSound();
        }
        if (other.CompareTag("NPC"))
        {
            if (other.gameObject.GetComponent<AiController>().isEnemy)
            {
                other.gameObject.GetComponent<AiController>().isBotInRadius = false;
            }
        }
    }
}
