using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.Utility;
using UnityEngine.UI;

/// <summary>
/// Spawns networked bots through Photon and keeps each one aimed at a target with health,
/// rechecking every second while anyone is alive.
/// </summary>
public class BotController : MonoBehaviour
{
    private Transform spawnPoint;//position to spawn the bots;
    public int noOfBotsToSpawn = 40;//number of bots to be spawn; change if you want
    public JalriTec.NPCGuardZone guardZone;
    public PhotonListContainer realPlayers;
    public GameObject botPrefab;//the bot to be spawned prefab
    public MultiplayerUIController mulUI;
    public List<BotBehaviorController> bots;
    public GameObject[] botSpawnPoints;
    public bool targetIsBothBotAndRealPlayers = false;//target is all i.e both bots and real players
    private List<BotIDtargetIDPair> botIDTargetPair;
    private bool isobserverStarted = false;
    /// <summary>
    /// Start is called when its gameObject is awake;
    ///
    /// </summary>
    void Start()
    {
        // The bot count is clamped to the number of spawn points, e.g. 40 requested with 12 points
        // gives 12. Points are picked at random, so two bots can still share one.
        if (noOfBotsToSpawn > botSpawnPoints.Length)
        {
            noOfBotsToSpawn = botSpawnPoints.Length;
        }

        bots = new List<BotBehaviorController>();
        botIDTargetPair = new List<BotIDtargetIDPair>();
    }

    /// <summary>
    /// spawns the bots in game scene using the Instantiate Method!
    /// </summary>
    public void spawnBots(int botCount)
    {
        for (int i = 0; i < botCount; i++)
        {
            getSpawnPosition();
            // Each spawned bot raises GameConstants.aliveCount, which the observer loop and the
            // retry rule in findTarget both read.
            GameObject botTemp = PhotonNetwork.Instantiate(botPrefab.name, spawnPoint.transform.position, Quaternion.identity, 0);
            bots.Add(botTemp.GetComponent<BotBehaviorController>());
            GameConstants.aliveCount++;
        }
        // Targets are assigned only after the whole batch exists, because a bot may pick another
        // bot from this list.
        assignTarget();
        StartCoroutine(botsObserver());
    }

    /// <summary>
    /// Rebuilds one bot per pair saved with addBotInfo and then clears the pairs.
    /// </summary>
    public IEnumerator masterChangeSpawnBots()
    {
        //dead clean up
        bots.Clear();

        yield return new WaitForSeconds(2);

        for (int i = 0; i < botIDTargetPair.Count; i++)
        {
            Vector3 pos;
            // If the pair is gone, the bot goes to a random spawn point instead of its saved
            // position.
            if (botIDTargetPair[i] == null)
            {
                getSpawnPosition();
                pos = spawnPoint.position;
            }
            else
            {
                pos = botIDTargetPair[i].botTrans;
            }
            GameObject bot = PhotonNetwork.Instantiate(botPrefab.name, pos, Quaternion.identity, 0);
            GameConstants.aliveCount++;
            bots.Add(bot.GetComponent<BotBehaviorController>());
            // bots was cleared at the top, so bots[i] is the bot just added for pair i.
            bots[i].setTarget(getGOForTarget(botIDTargetPair[i].targetPhotonId, i));
        }
        StartCoroutine(botsObserver());
        clearBotInfo();
    }

    /// <summary>
    /// Returns the real player whose PhotonView viewID matches photonId. If none matches, a random
    /// target is found for botId.
    /// </summary>
    GameObject getGOForTarget(int photonId, int botId)//photon view Id
    {
        bool targetFound = false;
        for (int i = 0; i < realPlayers.p_views.Count && !targetFound; i++)
        {
            if (realPlayers.p_views[i].viewID == photonId)//real player found as target
            {
                return realPlayers.p_views[i].gameObject;
            }
        }
        return findTarget(botId);
    }

    public void addBotInfo(int targetID, Vector3 position)
    {
        // Pairs build up until clearBotInfo runs.
        botIDTargetPair.Add(new BotIDtargetIDPair(targetID, position));
    }

    public void clearBotInfo()
    {
        botIDTargetPair.Clear();
    }

    void getSpawnPosition()
    {
        // The integer Random.Range excludes its maximum, so the index falls in 0..Length-1.
        int spawPointIndex = Random.Range(0, botSpawnPoints.Length);
        spawnPoint = botSpawnPoints[spawPointIndex].transform;
    }
    void assignTarget()
    {
        for (int i = 0; i < bots.Count; i++)
        {
            bots[i].setTarget(findTarget(i));
        }
    }

    /// <summary>
    /// finds the target for each bot. if the targetIsBothBotAndRealPlayers true it can either be among the bots or real player
    ///And it rejects itself.
    /// </summary>
    /// <returns>The target.</returns>
    /// <param name="currentBot">Current Bot.</param>
    GameObject findTarget(int currentBot, int iterationCount = 0)
    {

        GameObject target;
        int index = 0;
        bool targetFound = false;

        if (targetIsBothBotAndRealPlayers)
        {
            // Gives even odds between targeting a bot and targeting a real player; a lone bot has no
            // other bot to target.
            if (Random.Range(0, 2) == 1 && bots.Count > 1)
            {
                index = Random.Range(0, bots.Count);
                // Rerolls until the index differs from currentBot, so a bot never targets itself.
                while (currentBot == index)
                {
                    index = Random.Range(0, bots.Count);
                }
                target = bots[index].gameObject;
            }
            else
            {
                index = Random.Range(0, realPlayers.p_views.Count);
                target = realPlayers.p_views[index].gameObject;
            }
        }
        else
        {
            index = Random.Range(0, realPlayers.p_views.Count);
            if (realPlayers.p_views[index] != null)
            {
                target = realPlayers.p_views[index].gameObject;
            }
            else
            {
                target = null;
            }
        }

        if (!hasSomeHealth(target))
        {
            if (GameConstants.aliveCount > 1 && iterationCount < 6)
            {
                iterationCount++;
                target = findTarget(currentBot, iterationCount);
            }
        }

        return target;
    }

    /// <summary>
    /// Counts as alive only with an MLSpace.Stats whose health is above zero. A null object or one
    /// without Stats counts as dead.
    /// </summary>
    bool hasSomeHealth(GameObject target)
    {
        if (target != null)
        {
            JalriTec.Stats stats = target.GetComponent<JalriTec.Stats>();
            if (stats)
            {
                if (stats.health > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        return false;
    }



    /// <summary>
    /// Bots the observer coroutine. to observe the bots activeness if not it will leave the tartet auto and assign new target
    /// </summary>
    /// <returns>The observer.</returns>
    IEnumerator botsObserver()
    {
        // The flag is checked after the wait, so a second call exits and only one loop ever runs.
        // Any bot whose target is null gets a new one each second.
        yield return new WaitForSeconds(1);

        if (!isobserverStarted)
        {
            isobserverStarted = true;
            while (GameConstants.aliveCount > 0)
            {
                for (int i = 0; i < bots.Count; i++)
                {
                    if (bots[i].getTarget() == null)
                    {
                        bots[i].setTarget(findTarget(i));
                    }
                }
                yield return new WaitForSeconds(1);
            }
        }
    }
}

/// <summary>
/// Holds the target's PhotonView id and the bot's position for a bot that is respawned later.
/// </summary>
public class BotIDtargetIDPair
{
    public int targetPhotonId;
    public Vector3 botTrans;
    public BotIDtargetIDPair(int targetID, Vector3 trans)
    {
        this.targetPhotonId = targetID;
        this.botTrans = trans;
    }
}
