/*
 * Keeps a list of PhotonViews for tagged players and NPCs, rebuilt on a delay, so a spectator
 * camera can follow one chosen by view ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class PhotonListContainer : MonoBehaviour {
	public List<PhotonView> p_views;
	public SmoothFollow2 smoothFol;
	public Follow follow;
	public Sprite marker;

	// Use this for initialization
	void Start () {
		p_views = new List<PhotonView> ();
	}

	void doRefreshing()
	{
		p_views.Clear ();
		GameObject[] playerGameObjects = GameObject.FindGameObjectsWithTag ("Player");
		foreach (GameObject p in playerGameObjects) {
			PhotonView view = p.GetComponent<PhotonView> ();
			p_views.Add (view);
		}
		GameObject[] NPCGameObjects = GameObject.FindGameObjectsWithTag ("NPC");
		foreach (GameObject p in NPCGameObjects) {
			PhotonView view = p.GetComponent<PhotonView> ();
			p_views.Add(view);
			p.GetComponent<bl_MiniMapItem>().SetIcon(marker);
		}
	}


	public void refreshList()
	{
		// Cancelling first means repeated calls collapse into one refresh, 2 s after the last
		// call.
		CancelInvoke ("doRefreshing");
		Invoke ("doRefreshing", 2.0f);
	}

	public string startSpectating(string p_viewId)
	{
		string pName = "Null";
		for (int i=0; i<p_views.Count; i++) {
			// IDs are compared as strings; the last match wins, and "Null" is returned when none
			// matches.
			if(p_views[i].viewID.ToString()==p_viewId)
			{
				smoothFol.target = (p_views[i].gameObject).transform;
				PlayerController controller = (p_views[i].gameObject).GetComponent<PlayerController>();
				if(controller)
				{
					pName = controller.playerData.playerName;
				}
			}
		}
		return pName;
	}
}
