/*
 * Runs a mission scene: Start resets the HUD buttons and joystick, then either turns on a
 * hand-built story level and spawns the character at its player marker, or spawns the character at
 * a random point for an endless level. Both paths go through SetPlayerData, which rebinds the
 * camera, input and health to the new instance. The UpdateDelay coroutine then polls shared static
 * GameConstants counters every frame. It writes them to the HUD and runs level completion once
 * aliveCount reaches zero.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelController : MonoBehaviour
{
	public HudContol hud;
	public GameObject [] levels;

	public PlayerInputController playerInputController;
	public SmoothFollow2 camFollow;
	public Follow follow;
	public JalriTec.NPCGuardZone guardsZone;
	public MainMenuManger mainMenuManager;
	public PlayerController playerController;
	LevelsDef levelDef;

	public EnemiesSpawnPoints enemiesProgressiveLevelPos;
	public PlanPoints playerProgressiveLevelPos;
	public GameObject spawnPlayer, spawnEnemy, spawnEnemy2;

	public Text enemyCount, playerKillCount;
	public CnControls.SimpleJoystick joystick;
	public bl_MiniMap miniMap;
	public GameObject miniMapObj;
	public float MinTime = 30f;
	public JalriTec.Stats playerHealth;
	public AudioSource playerBlastSource;
	public AudioClip[] PlayerBlastClips;
	public GameObject playerInScene;
	public GameObject QuitBtn;
	public GameObject DanceBtn;

	// Use this for initialization
	void Start()
	{
		hud.OnPunchUp();
		hud.OnJumpButtonUp();
		hud.OnFiringButtonUp();
		hud.OnBlockUp();
		hud.OnDiveUp();
		joystick.Reset();

		GameConstants.playerKillCount = 0;
		if (PreferenceManager.getLevelsPlayed() >= 5)
		{
			QuitBtn.SetActive(true);
			DanceBtn.SetActive(true);
		}
		// Levels numbered below progressiveLevel are story levels in the levels array;
		// selectedLevel at or above it is an endless level with random spawns.
		if (GameConstants.selectedLevel < GameConstants.progressiveLevel)
		{
			EnableLevel();
		} 
		else 
		{
			StartProgressiveLevel();
		}

		StartCoroutine(UpdateDelay());
	}

	// Update is called once per frame
	void Update()
	{
		
	}

	public void DisablePlayer()
	{
		if (GameObject.FindGameObjectWithTag("Player") != null)
		{
			GameObject.FindGameObjectWithTag("Player").SetActive(false);
		}
		// selectedLevel is 1-based, so level 1 is levels[0]; numbers above 10 skip turning off a
		// level object.
		if (GameConstants.selectedLevel <= 10)
		{
			levels[GameConstants.selectedLevel - 1].SetActive(false);
		}
	}

	IEnumerator UpdateDelay()
	{
		// Gives level setup and the 2 s delayed calls time to run before polling starts.
		yield return new WaitForSeconds(2);
		while (true)
		{
			yield return new WaitForEndOfFrame();
			playerKillCount.text = GameConstants.playerKillCount.ToString();
			enemyCount.text = GameConstants.aliveCount.ToString();
			// Mission complete once aliveCount hits zero; level 1 never completes through this
			// branch.
			if (GameConstants.aliveCount == 0 && GameConstants.selectedLevel != 1)
			{
				playerInScene.GetComponent<PlayerMovementController>().enabled = false;
				// DisablePlayer fires 3.5 s from now, half a second after the 3 s wait below lets
				// the menu load.
				Invoke("DisablePlayer", 3.5f);
				miniMapObj.SetActive(false);
				playerInScene.GetComponent<JalriTec.HealthUI>().enabled = false;
				DeatroyHealthBars();
				yield return new WaitForSeconds(3);
				// Setting aliveCount to 99 stops this branch from running again on the next pass
				// of the endless loop.
				GameConstants.aliveCount = 99;
				playerController.playerData.pRank = 1;
				MainMenuManger menu = FindObjectOfType<MainMenuManger>();

				menu.hud.SetActive(false);
				menu.player = playerController;
				MenuManager.Instance.LoadMenu(MenuManager.MenuStates.LEVELCOMPLETE);

				playerInScene.GetComponent<Animator>().enabled = false;
				
				AchievementsManager.Instance.IncrementAchievement(AchievementInfo.AchievementType.LEVELS, 1);
				GAManager.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "USM", "Missions", "Mission" + GameConstants.selectedLevel.ToString() + "Success", 0);
				FindObjectOfType<TutorialScript>().LeaderBoard.SetActive(true);
				hud.gameObject.SetActive(false);
			}
			if (playerHealth.health <= 0 && GameConstants.selectedLevel < GameConstants.progressiveLevel)
			{
				// Later frames keep running this while health stays at or below zero; endless levels
				// have no story level to turn off.
				levels[GameConstants.selectedLevel - 1].SetActive(false);
			}
		}
	}

	public void DeatroyHealthBars()
	{
		GameObject[] healthBars = GameObject.FindGameObjectsWithTag("HealthBars");
		foreach (GameObject healthBar in healthBars)
		{
			Destroy(healthBar);
		}
	}

	public void PlayPlayerEntrySound()
	{
		// Integer Random.Range excludes 5, so it picks index 0 to 4 and PlayerBlastClips needs at
		// least five clips.
		int rand = Random.Range(0, 5);
		playerBlastSource.PlayOneShot(PlayerBlastClips[rand]);
	}

	public void EnableLevel()
	{
		GameConstants.isLevelcomplete = true;
		levels[GameConstants.selectedLevel - 1].SetActive(true);
		Invoke("PlayPlayerEntrySound", 0.8f);
		levelDef = levels[GameConstants.selectedLevel - 1].GetComponent<LevelsDef>();
		// The character prefab is loaded from Resources by the selected character's Player name
		// and placed at the level's player marker pose.
		playerInScene = Instantiate(Resources.Load(SingeltonBase<CharacterInfoManager>.Instance.characters[PreferenceManager.SelectedCharacter].Player.name), levelDef.player.transform.position,
				levelDef.player.transform.rotation) as GameObject;
		playerController = levelDef.player.GetComponent<PlayerController>();
		SetPlayerData(playerInScene);
		
		if (levelDef.enableJumpToTarget) {
			playerInScene.GetComponent<PlayerAnimatorController> ().jumpToTarget = true;
		}

		miniMap.SetTarget (playerInScene);

		mainMenuManager.gunController = playerInScene.GetComponent<InventoryGunController> ();
		if (FindObjectOfType<InventoryButtonData> () != null) {
			FindObjectOfType<InventoryButtonData> ().gunInventory = mainMenuManager.gunController;	
		}
		Quaternion spawnRotation = levelDef.player.transform.rotation;
		follow.transform.rotation = spawnRotation;
		EnableEnemies();
		StartCoroutine(EnableTimer());
		// Input stays off for the first 2 s; EnablePlayerMovement then makes input local and sets
		// offline, non-sandbox mode.
		Invoke("EnablePlayerMovement", 2f);
		playerHealth = playerInScene.GetComponent<JalriTec.Stats>();
		GAManager.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "USM", "Missions", "Mission" + GameConstants.selectedLevel.ToString() + "Start", 0);
	}

	public void EnableEnemies()
	{
		// Story levels take their enemy total from the level definition rather than counting
		// spawned enemies.
		GameConstants.aliveCount = levelDef.NoOfEnemies;
	}

	IEnumerator EnableTimer()
	{
		while (MinTime > 0)
		{
			MinTime--;
			yield return new WaitForSeconds(1);
		}
		yield return new WaitForEndOfFrame();
	}

	public void EnablePlayerMovement()
	{
		playerInputController.isLocal = true;
		GameConstants.sandBoxMode = false;
		GameConstants.isOffLineMode = true;
	}

	public void StartProgressiveLevel()
	{
		SpawnPlayer();
	}

	public void SpawnPlayer()
	{
		// Integer Random.Range excludes the upper bound, so any index from 0 to points.Length - 1
		// can be picked.
		int rand = Random.Range(0, playerProgressiveLevelPos.points.Length);
		float y = Random.Range(0, 360);
		Quaternion rotation = playerProgressiveLevelPos.points[rand].localRotation;
		// Assigning to rotation.y changes a raw quaternion component, but only the value is reused, as a
		// Euler yaw between 0 and 359.
		rotation.y = y;
		playerInScene = Instantiate(SingeltonBase<CharacterInfoManager>.Instance.characters[PreferenceManager.SelectedCharacter].Player,
			playerProgressiveLevelPos.points[rand].position, Quaternion.Euler(0, rotation.y, 0));
		miniMap.SetTarget (playerInScene);
		SetPlayerData(playerInScene, true);
	}

	public void SetPlayerData(GameObject player, bool isInfinite = false)
	{
		// Camera targets, input, health and the gun controller are all rebound to the given
		// instance here.
		playerController = player.GetComponent<PlayerController>();
		mainMenuManager.gunController = player.GetComponent<InventoryGunController> ();
		camFollow.Target = player.transform;
		camFollow.target = player.transform;
		playerInputController = player.GetComponent<PlayerInputController>();
		playerHealth = player.GetComponent<JalriTec.Stats>();
		foreach(SkinnedMeshRenderer meshRenderer in playerController.mainMeshRederer)
		{
			meshRenderer.material = SingeltonBase<CharacterInfoManager>.Instance.characters[PreferenceManager.SelectedCharacter].p_material;
		}
		if (isInfinite)
		{
			// A count of 1 keeps the completion check in UpdateDelay from seeing zero before
			// SpawnEnemies sets the real count 2 s later.
			GameConstants.aliveCount = 1;
			Invoke("SpawnEnemies", 2f);
			Invoke("EnablePlayerMovement", 2f);
		}
	}

	public void SpawnEnemies()
	{
		// With a start count of 4, a level 5 past progressiveLevel gives 5, which is odd and
		// becomes 4; adding 4 gives 8 enemies.
		int enemies = GameConstants.selectedLevel - GameConstants.progressiveLevel;
		int healthIncrease = 0;

		if (enemies % 2 == 0)
		{
			enemies += GameConstants.progressiveLevelEnemyStartCount;
		}
		else
		{
			enemies--;
			enemies += GameConstants.progressiveLevelEnemyStartCount;
		}
		// Integer division then times 10 rounds down to a multiple of 10, so 18 gives 10. The
		// bonus is taken before the cap, so it keeps growing after the count stops at 12.
		healthIncrease = enemies / 10;
		healthIncrease *= 10;

		if (enemies > 12)
		{
			enemies = 12;
		}
		GameConstants.aliveCount = enemies;

		for (int i = 0; i < enemies; i++)
		{
			int rand = Random.Range(0, enemiesProgressiveLevelPos.points.Length);
			float y = Random.Range(0, 360);
			Quaternion r = enemiesProgressiveLevelPos.points[rand].localRotation;
			GameObject enemy;
			// The range gives 0 to 4, so values 0 and 1 pick spawnEnemy about 2 in 5 times; the
			// rest use spawnEnemy2.
			if (Random.Range(0, 5) < 2)
			{
				enemy = Instantiate(spawnEnemy, enemiesProgressiveLevelPos.points[rand].position, Quaternion.identity);
			}
			else
			{
				enemy = Instantiate(spawnEnemy2, enemiesProgressiveLevelPos.points[rand].position, Quaternion.identity);
			}
			enemy.GetComponent<JalriTec.Stats>().health += healthIncrease;
			enemy.GetComponent<JalriTec.Stats>().damage += (healthIncrease / 10);
			enemy.GetComponent<bl_MiniMapItem>().enabled = true;
			enemy.GetComponent<AiController>().mapItem = enemy.GetComponent<bl_MiniMapItem>();
		}
	}


}
