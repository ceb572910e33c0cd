/*
 * Drives a thrown explosive. Any trigger contact reports a hit to the NPC or Player component it
 * touches, passing attackerObj. Start schedules Explode after 2.8 s. Explode hides the body, plays
 * the sound and particles, grows the box collider over ten frames and schedules DestroyGernade 1.5
 * s later, so the object lives about 4.3 s in all.
 */
using UnityEngine;
using System.Collections;
using JalriTec;



public class RpgController : MonoBehaviour
{

    public GameObject body;
    public GameObject explosionParticle;
    public bool IsBullet;
    public GameObject attackerObj;
    public AudioSource explosionSound;
    public BoxCollider collider;   
    public float damage = 3f;
    public float timeOut = 5f;

    // Use this for initialization
    void Start()
    {        
        // Invoke finds the method by its name string, so renaming Explode without changing this
        // string stops the explosion.
        Invoke("Explode", 2.8f);

    }

    private void OnTriggerEnter(Collider target)
    {
       
        // Contacts are also reported while the collider grows after Explode, and hitting an NPC
        // hides the body right away.
        if (target.gameObject.tag.Equals("NPC"))
        {
            target.gameObject.GetComponent<NPCScript>().EnemyHitWithGernade(attackerObj);
            body.SetActive(false);
        }
        if (target.gameObject.tag.Equals("Player"))
        {
            // A player always receives the fixed value 100 along with the attacker.
            target.gameObject.GetComponent<PlayerControl>().EnemyHitWithGernade(attackerObj, 100);
        }
        if (target.gameObject.tag.Equals("Door"))
        {
            int chance = UnityEngine.Random.Range(0, 30);
            if (chance < 15)
            {
            }
        }
    }

    private void KillObject()
    {
        ParticleEmitter emmiter = gameObject.GetComponentInChildren<ParticleEmitter>();
        if (emmiter != null)
        {
            emmiter.emit = false;
        }
        ParticleAnimator animtr = gameObject.GetComponentInChildren<ParticleAnimator>();
        if (animtr != null)
        {
            animtr.autodestruct = true;
        }

        // Detaching the children first keeps the particle children in the scene after this object
        // is destroyed, so they can end on their own through autodestruct.
        transform.DetachChildren();
        Destroy(gameObject);
    }

    private void Explode()
    {
        body.SetActive(false);
        explosionSound.Play();
        explosionParticle.SetActive(true);
        StartCoroutine(ColliderSizeUp());
        Invoke("DestroyGernade", 1.5f);
    }

    private void DestroyGernade()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Each pass waits for the end of a frame and then adds 1 to every axis, so a size of 1×1×1
    /// reaches 11×11×11 after ten frames.
    /// </summary>
    public IEnumerator ColliderSizeUp()
    {
        collider.enabled = true;
        for (int i = 0; i < 10; i++)
        {
            yield return new WaitForEndOfFrame();
            Vector3 temp = collider.size;
            temp.x = temp.x + 1;
            temp.y = temp.y + 1;
            temp.z = temp.z + 1;
            collider.size = temp;
        }
    }


}
