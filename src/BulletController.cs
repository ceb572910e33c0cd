/*
 * Handles a projectile's first collision. The projectile is removed, then a Player is hit through
 * PlayerControl and an NPC through AiController. RPG rounds get an explosion with its sound, and
 * other rounds get a blood effect. RPG rounds also explode on any other surface. FireController
 * fills in damage and attackerObj when it spawns the projectile.
 */
using UnityEngine;

public class BulletController : MonoBehaviour
{
    public GameObject body, explosionParticle;
    public bool IsBullet;
    public GameObject attackerObj;
    public bool isRpg;
    public AudioSource rpgSound;

    public float damage = 3f;
    public float timeOut = 5f;

    void Start()
    {
        // Removes a projectile that hits nothing 3 seconds after it spawns.
        Invoke("DestroyBullet", 3f);
    }

    void OnCollisionEnter(Collision target)
    {           
        ContactPoint contact = target.contacts[0];
        Quaternion rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);

        // Unity's Destroy takes effect after the current update, so the rest of this method still
        // runs and can still read target.
        Destroy(this.gameObject);

        if (target.gameObject.tag.Equals("Player"))
        {
            if (isRpg)
            {
                GameObject rpgExplode = Instantiate(explosionParticle, target.contacts[0].point, Quaternion.identity);
                rpgExplode.GetComponent<AudioSource>().Play();
                // Plays the hit animation at once, with zero fade time, on the base layer, from
                // its start.
                target.gameObject.GetComponent<Animator>().CrossFade("TakeHit0", 0, 0, 0);
                // Player hits pass a fixed amount and the attacker: 100 for an RPG round and 30
                // for a bullet.
                target.gameObject.GetComponent<JalriTec.PlayerControl>().EnemyHitWithRpg(attackerObj, 100);
            }
            else
            {
                target.gameObject.GetComponent<JalriTec.PlayerControl>().EnemyHitWithBullet(attackerObj, 30);
                Instantiate(
                    Resources.Load("particleEffects/CFX2_BloodHeavy"),
                        target.contacts[0].point, Quaternion.identity);
            }

            
        }
        else if (target.gameObject.tag.Equals("NPC"))
        {
            
            if (isRpg)
            {
                GameObject rpgExplode = Instantiate(explosionParticle, target.contacts[0].point, Quaternion.identity);
                rpgExplode.GetComponent<AudioSource>().Play();

                target.gameObject.GetComponent<Animator>().CrossFade("TakeHit0", 0, 0, 0);
                // NPC hits pass only the attacker; no amount is given here.
                target.gameObject.GetComponent<AiController>().EnemyHitWithRpg(attackerObj);
            }
            else
            {

                target.gameObject.GetComponent<AiController>().EnemyHitWithBullet(attackerObj);
                Instantiate(
                    Resources.Load("particleEffects/CFX2_BloodHeavy"),
                        target.contacts[0].point, Quaternion.identity);
            }

        }
        else
        {
            // Surfaces with any other tag get only the RPG explosion; ordinary rounds leave no
            // effect.
            if (isRpg)
            {
                GameObject rpgExplode = Instantiate(explosionParticle, target.contacts[0].point, Quaternion.identity);
                rpgExplode.GetComponent<AudioSource>().Play();

            }
        }
           
    }


    void KillObject()
    {
        // Stops particle emission and lets the particle animator destroy its object when done,
        // then detaches the children so they outlive this object.
        var emitter = gameObject.GetComponentInChildren<ParticleEmitter>();
        if (emitter != null)
        {
            emitter.emit = false;
        }

        var animator = gameObject.GetComponentInChildren<ParticleAnimator>();
        if (animator != null)
        {
            animator.autodestruct = true;
        }

        transform.DetachChildren();
        Destroy(this.gameObject);
    }

    private void DestroyBullet()
    {
        Destroy(this.gameObject);
    }
}
