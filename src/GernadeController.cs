/*
 * Arms a thrown grenade that explodes 2.8 seconds after Start. Explode hides the body, plays the
 * sound, shows the particle object, grows the box collider and destroys the grenade 1.5 seconds
 * later. While the grenade exists, trigger contacts with objects tagged "gernade" or "Player" pass
 * a hit, with attackerObj as its source, to the AiController in their parents or to their
 * PlayerControl.
 */
using UnityEngine;
using System.Collections;
using JalriTec;

public class GernadeController : MonoBehaviour {

	public GameObject body;
	public GameObject explosionParticle;

	public float damage=3;
	public float timeOut=5;
	public bool IsBullet;
	public GameObject attackerObj;

	public AudioSource explosionSound;

	public BoxCollider collider;

	void Start () 
	{
		Invoke ("Explode", 2.8f);
	}

	void OnTriggerEnter(Collider  target)
	{
		if(target.gameObject.tag.Equals("gernade")) 
		{
			// The AiController is looked up in the parents, so the tagged collider may sit on a
			// child of the AI object. The grenade body is hidden after the hit.
			target.gameObject.GetComponentInParent <AiController>().EnemyHitWithGernade(attackerObj);

			body.SetActive(false);
		}
		if(target.gameObject.tag.Equals("Player"))
		{
			target.gameObject.GetComponent <PlayerControl>().EnemyHitWithGernade(attackerObj, 100);
		}
		
		if(target.gameObject.tag.Equals("Door"))
		{
			int rnd = Random.Range(0, 30);

			if(rnd < 15)
			{
			}
		}
	}

	void KillObject()
	{
		ParticleEmitter emitter = gameObject.GetComponentInChildren<ParticleEmitter>();
		
		if(emitter != null)
		{	
			// Render no more particles
			emitter.emit = false;
		}	
		
		ParticleAnimator animator = gameObject.GetComponentInChildren<ParticleAnimator>();
		
		if(animator != null)
		{	
			// Destroy the entire GameObject (This will be ourself and any sub GameObject's) when all particles are dead
			animator.autodestruct = true;
		}	
		
		transform.DetachChildren();
		
		// Destroy us right now (We have detached the explosion particles remember)
		Destroy (gameObject);
	}

	void Explode ()
	{
		body.SetActive(false);
		explosionSound.Play();
		explosionParticle.SetActive(true);
		StartCoroutine(ColliderSizeUp());
		Invoke("DestroyGernade", 1.5f);
	}

	void DestroyGernade ()
	{
		Destroy(gameObject);
	}


	public IEnumerator ColliderSizeUp()
	{
		collider.enabled = true;
		// The box grows by one unit per axis each frame for ten frames, so a 1×1×1 box ends at
		// 11×11×11.
		for(int i=0;i<10;i++)
		{
			yield return new WaitForEndOfFrame();
			Vector3 temp = collider.size;
			temp.x += 1;
			temp.y += 1;
			temp.z += 1;
			collider.size = temp;
		}
	}
}
