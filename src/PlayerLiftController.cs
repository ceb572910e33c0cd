using UnityEngine;

public class PlayerLiftController : MonoBehaviour {
	/// <summary>
	/// Set by LiftController when this object enters a lift.
	/// </summary>
	public GameObject Lift;
	public AudioSource doorSound;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnCollisionEnter(Collision col){
		if(col.gameObject.tag.Equals("Door")){
			doorSound.Play();
		}

	}
}
