/*
 * Switches a spawned character into one of two roles. As the local player, it takes the camera and
 * is handed to the NPC and menu managers. As an NPC, it gets the NPC animator, tag, layer and red
 * name, and is registered with the minimap and the spectator list.
 */
using UnityEngine;

public class PlayerBehaviorController : MonoBehaviour {
	public TextMesh name;
	
	public Camera orbitCamera;
	public PlayerMovementController playerMovementController;

	public JalriTec.TriggerManagement triggerMng;
	public AiController npc;
	public bl_MiniMapItem miniMapItem;
	public RuntimeAnimatorController npcAnimator;
	public GameObject aimCrossHair;
	public GameObject healthCanvas;
	public Collider enemyCollider;

	bool isSandBoxPl;

	PlayerAnimatorController pl_control;

	public void setPlayerBehavior()
	{
		orbitCamera.enabled = true;
		GameObject client = GameObject.FindGameObjectWithTag ("GameController");
		if (client != null) {
			JalriTec.NPCManager npcMng = client.GetComponent<JalriTec.NPCManager>();
			if(npcMng)
			{
				npcMng.m_Player = gameObject.GetComponent<JalriTec.Player>();
			}
		}
		PlayerController pCon = gameObject.GetComponent<PlayerController> ();

		MainMenuManger mainMenuManager = FindObjectOfType<MainMenuManger>();
		InventoryGunController gunController = gameObject.GetComponent<InventoryGunController>();
		if (mainMenuManager) {
			mainMenuManager.player = pCon;
			mainMenuManager.gunController = gunController;
			// Needs at least one gun in guns, since index 0 is read whenever a menu manager
			// exists.
			mainMenuManager.inventoryController.weaponPickup(gunController.guns[0]);
		}
	}

	public void gunTaken()
	{
		// The animator controller is looked up once and cached.
		if (pl_control == null) {
			pl_control = GetComponent<PlayerAnimatorController>();
		}
		pl_control.gunTaken = true;
	}

	public void setDefaultBehavior()
	{

	}

	public void EnableCrossHair()
	{
		aimCrossHair.SetActive (true);
	}

	public void setNPCInfo()
	{
		healthCanvas.SetActive(true);
		gameObject.GetComponent<Animator> ().runtimeAnimatorController = npcAnimator;
		gameObject.tag = "NPC";
		gameObject.layer = 12;
		enemyCollider.enabled = true;
		npc.enabled = true;
		name.color = Color.red;
		JalriTec.NPCManager npcMng = FindObjectOfType<JalriTec.NPCManager>();
		if( npcMng != null)
		{
			npcMng.resetNPCScriptData();
		}
		miniMapItem.enabled = true;

		PhotonListContainer pCon = FindObjectOfType<PhotonListContainer> ();
		if (pCon) {
			pCon.refreshList();
		}
		if (PhotonNetwork.isMasterClient) {
			PlayerController sPCon = GetComponent<PlayerController>();
			if (sPCon)
			{
				// Only the master client counts a new NPC, and only when its sandbox flag matches
				// the current mode.
				if(sPCon.playerData.isSandBoxPl == GameConstants.sandBoxMode)
				{
					GameConstants.aliveCount++;
				}
			}
		}
	}

}
