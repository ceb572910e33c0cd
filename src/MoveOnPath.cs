using UnityEngine;
public class MoveOnPath : MonoBehaviour
{
	public Vector3[] path;
	public iTween.LoopType looptype;
	public float time = 1;
	public bool isLocal = true;
	// Use this for initialization
	void Start () {
		// With a loop type set, the object keeps moving along the path. isLocal makes the path
		// points count relative to the parent.
		iTween.MoveTo (gameObject, iTween.Hash ( "path", path, "time", time, "islocal", isLocal, "looptype", looptype));
	}
	
	// Update is called once per frame
	void Update () {
	}
}
