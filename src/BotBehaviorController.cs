/*
 * Syncs a bot's AI target and lifecycle over Photon. The owner sets a target through setTarget and
 * broadcasts its view ID, and remote copies resolve that ID against PhotonListContainer's views,
 * then BotController's bots, and apply it locally. Start registers the bot with BotController
 * after one second. On death, iAmDied plays a sound, waits four seconds and asks the master client
 * to destroy the bot over the network, and OnDestroy updates BotController's records and the alive
 * count.
 */
using UnityEngine;
using JalriTec;

public class BotBehaviorController : MonoBehaviour {
	public AiController npc;
	public PhotonView p_view;
	private BotController botCon;
	private bool targetAssigned;
	public AudioSource deathSound;
	public AudioSource vocalSound;
	public bl_MiniMapItem mapItem;
	// Use this for initialization
	void Start () {
		botCon = FindObjectOfType<BotController>();
		Invoke("addBot",1.0f);
	}
	
	public GameObject getTarget(){
		if(npc.target != null){
			return npc.target;
		}
		else{
			return null;
		}
	}

	public void setTarget(GameObject target){
		if(target != null){
			npc.target = target;
		}

        if (botCon == null)
        {
            botCon = FindObjectOfType<BotController>();
        }

     

        // The guard zone entry is removed and added again on every call, even when target is null.
        botCon.guardZone.removeFromNPC(this);
        botCon.guardZone.addIntoNPC(this);


		// Only the owner broadcasts a target it has. Remote copies call setTarget from targetSet, and
		// because they are not owners they do not send it back.
		if(p_view.isMine && target != null){
			// The target must carry a PhotonView, whose view ID is sent as JSON so other clients
			// can find the same object.
			PhotonView targetView = target.GetComponent<PhotonView>();
			int viewID = targetView.viewID;

			string jsonViewID = JsonController.GetJSONFromObject(viewID);

			p_view.RPC("targetSet",PhotonTargets.All,jsonViewID);
        }
	}

	[PunRPC]
	void targetSet(string data){
		int viewID = JsonController.GetValueFromJSON<int>(data);

		if(!p_view.isMine){

			bool targetFound =false;
			PhotonListContainer pC = FindObjectOfType<PhotonListContainer>();
			if(pC){
				// Putting targetFound in the loop condition stops the search at the first match.
				for (int i = 0; i < pC.p_views.Count && !targetFound; i++) {
					if(pC.p_views[i].viewID == viewID){
						targetFound=true;
						this.setTarget(pC.p_views[i].gameObject);
					}
				}
			}

			if(!targetFound){

                if (botCon == null)
                {
                    botCon = FindObjectOfType<BotController>();
                }

				if(botCon){
					for (int i = 0; i < botCon.bots.Count && !targetFound; i++) {
						if(botCon.bots[i].p_view.viewID == viewID){
							targetFound = true;
							this.setTarget(botCon.bots[i].gameObject);
						}
					}
				}
			}

            if (botCon == null)
            {
                botCon = FindObjectOfType<BotController>();
            }

            // Remote copies clear BotController's stored bot info after every targetSet, whether
            // or not a target was found.
            botCon.clearBotInfo();
        }
	}

	void addBot(){

        
        if (botCon == null)
        {
            botCon = FindObjectOfType<BotController>();
        }

        // Only non-master clients add the bot to BotController.bots here.
        if (!PhotonNetwork.isMasterClient) {
			botCon.bots.Add(this);
		}

		GameConstants.botsInstantiated = true;

		mapItem.enabled = true;
	}

	void OnDestroy(){
		// Stays -1 when the bot has no target.
		int m_ViewID = -1;
		if(npc.target != null){
			m_ViewID = npc.target.GetComponent<PhotonView>().viewID;
		}

        if (botCon == null)
        {
            botCon = FindObjectOfType<BotController>();
        }

        Stats myStats = GetComponent<Stats>();
		// A dead bot records no info, and the early return skips HideItem and the alive count
		// decrement.
		if(myStats && myStats.health <= 0){
			botCon.bots.Remove(this);
			return;
		}
		else if(botCon != null) {
			
            botCon.addBotInfo(m_ViewID, this.transform.position);
            botCon.bots.Remove(this);
			botCon.guardZone.removeFromNPC(this);
		}

		mapItem.HideItem();
		GameConstants.aliveCount--;
	}

	public void iAmDied(){
		vocalSound.mute = true;
		deathSound.Play();
		Invoke("BotDisableDelay",4.0f);
	}

	public void BotDisableDelay(){
		p_view.RPC("destroyMe",PhotonTargets.MasterClient,string.Empty);
	}

	[PunRPC]
	void destroyMe(string data){
		// The RPC goes to the master client, so the destroy happens only if the master owns this
		// view; the health bar image is destroyed before the networked object.
		if(p_view.isMine){
            Destroy( GetComponent<HealthUI>().m_Image);
            PhotonNetwork.Destroy(p_view);
			GameConstants.aliveCount--;
		}
	}
}
