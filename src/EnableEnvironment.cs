using UnityEngine;

public class EnableEnvironment : MonoBehaviour {

	public GameObject env;

	// Use this for initialization
	void Start () {
		// Activates env when this object starts, whatever its saved active state.
		env.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
