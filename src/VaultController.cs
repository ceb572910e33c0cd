using UnityEngine;

public class VaultController : MonoBehaviour {

	public GameObject[] vaults;
	public GameObject[] envWalls;
	public GameObject[] vaultPos;
	public int vaultToOpen=999;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// vaults and envWalls share indexes, so the wall hides as its vault appears.
	/// </summary>
	public void VaultOn(int vaultNum){
		vaultToOpen=vaultNum;
		vaults[vaultNum].SetActive(true);
		envWalls[vaultNum].SetActive(false);
	}
}
