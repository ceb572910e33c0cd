using System;
using UnityEngine;

public class Follow : MonoBehaviour
{
    // Follow can operate in either 
    // 1.A Non-state Based approach,  where update just follows, or uses transition values hard coded outside.
    // -This may be useful to create simple, one level demo games quickly.
    // 2. A state based approach - where update follows only while State is ENABLED.
    public enum ObjecState{
    	ENABLED,
    	DISABLED
    }
    
    // lerp rate for the follow function
    public float lerpFactor = 0.1f;      
    
    // target to follow...
    public Transform target;
    
    // a collection of cams to toggle on and off
    public GameObject[] CameraCollection;
    
    private int old_val;
    private int new_val;
    private bool is_playing;
    
    public bool stateBased;
    
    private ObjecState _State;    
    public ObjecState State
    {
        get
        {
            return _State;
        }

        set
        {
            _State = value;
        }
    }
    
    
    void Start() {
        old_val = 0;
        new_val = 0;
        is_playing = false;
    }
    
    /// <summary>
    /// Turns on only CameraCollection[Type]. Type must be a valid index.
    /// </summary>
    public void EnableCambyType(int Type){
    	for(int c = 0; c < CameraCollection.Length; c += 1){
    		if(c != Type)
    			CameraCollection[c].SetActive(false);
    	}
    	
    	CameraCollection[Type].SetActive(true);
   	}
      
    // Update is called once per frame
    void Update () {
        // Unity's bool check also treats a destroyed target as missing.
        if (!target)
            return;
		//just your simple follow...        
        if (stateBased == false) {
           // Covers a fixed 10% of the remaining gap each frame, so speed depends on frame rate. A
           // gap of 10 becomes 9, then 8.1.
           transform.position = Vector3.Lerp(transform.position, target.position, lerpFactor);
       } else {
       	// When stateBased is set, following pauses while State is DISABLED.
       	if(_State == ObjecState.ENABLED)
           transform.position = Vector3.Lerp(transform.position, target.position, lerpFactor);
       }
    }
          
}
