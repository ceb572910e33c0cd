using UnityEngine;

/// <summary>
/// Scene data for one story level, holding the player spawn object, the enemy count and level
/// options.
/// </summary>
public class LevelsDef : MonoBehaviour {
	public GameObject player;
	public PlayerInputController playerInputController;

	public AiController[] enemies;
	public bool isAllowZone;

	/// <summary>
	/// This is copied to aliveCount when the level starts.
	/// </summary>
	public int NoOfEnemies;
	public bool enableJumpToTarget;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
