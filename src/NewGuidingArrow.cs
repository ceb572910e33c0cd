/*
 * Points an arrow along the navmesh route to targetObj, keeping only its yaw. It tints the arrow
 * by how far the agent is from the target compared with startingDistance.
 */
using UnityEngine;

public class NewGuidingArrow : MonoBehaviour {

	public GameObject targetObj;
	public Transform CurrentHint;
	public UnityEngine.AI.NavMeshAgent agent;
	public bool HintsCompleted;
	public MeshRenderer arrowSprite;
	public bool startGuiding;
	public float startingDistance;
	public float remainingDistance;
	public Color ArrowColor;
	GameObject enemyTarget;
	UnityEngine.AI.NavMeshPath path;
	float elapsed = 0.0f;
	public GameObject player;
	
	// Use this for initialization
	void Start () {		
		path = new UnityEngine.AI.NavMeshPath();
		Invoke("DisableArrow",0.1f);
		
	}
	
	void DisableArrow(){
	
	}
	// Update is called once per frame
	void Update () {
		if(targetObj != null){
			UnityEngine.AI.NavMeshPath tempPath = new UnityEngine.AI.NavMeshPath();
		
			// The area mask -1 allows every navmesh area. The path is rebuilt each frame.
			UnityEngine.AI.NavMesh.CalculatePath(transform.position, targetObj.transform.position, -1, tempPath);
			// Corner 0 is the arrow's own position, so the arrow faces the next corner on the
			// route.
			if (tempPath.corners.Length > 1)
				transform.LookAt (tempPath.corners[1]);
			transform.eulerAngles= new Vector3(0f,transform.eulerAngles.y,0f);
			
			// This is straight-line distance from the agent, not the length of the path.
			remainingDistance=Vector3.Distance(agent.transform.position,targetObj.transform.position); 
			ChangeColor(remainingDistance,startingDistance);	
		}
	}

	public void ChangeColor(float RemDistance,float TotalDistance){
		// Example: 30 remaining of 60 gives 0.5, so red is 1.275. At 90 of 60 the ratio is 1.5, so
		// green is 1.275. A ratio of exactly 1 changes nothing.
		float PercentageRemaining = (remainingDistance / TotalDistance);
		if(PercentageRemaining < 1){
			ArrowColor.r= 1 * PercentageRemaining * 2.55f;
			arrowSprite.material.color = ArrowColor;
		}
		if(PercentageRemaining > 1){
				if(PercentageRemaining>2){
					// Ratios above 2 are capped, so far targets bring green down to 0.
					PercentageRemaining=2;
				}
				ArrowColor.g = ( 2 - PercentageRemaining) * 2.55f;
				arrowSprite.material.color = ArrowColor;
					
			}
	}
}
