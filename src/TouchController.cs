/*
 * Rotates the player around the vertical axis from horizontal drags while a touch begun through
 * PlayerTouchStart is held. Subscription waits three seconds after Start, and a missing player is
 * looked up again on each drag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TouchController : MonoBehaviour {

    public DragRecognizer drag;
    public GameObject player;
    public SmoothFollow2 playerFollowScript;
    bool isPlayerTouch;
    public float swipeSpeed = 10;
    float swipeOffSet = 10;
    // Use this for initialization
    IEnumerator Start () {
        yield return new WaitForSeconds(3f);
        this.player = GameObject.FindGameObjectWithTag("Player");
        drag.OnGesture += OnDrag;
    }
	
	// Update is called once per frame
	void Update () {
    }

    public void OnDrag(DragGesture gesture)
    {
        if(this.player == null)
        {
            this.player = GameObject.FindGameObjectWithTag("Player");
        }
        if (isPlayerTouch)
        {


            if (this.player == null)
            {
                return;
            }
            Vector3 euler = this.player.transform.eulerAngles;
            // Eases toward the current yaw plus DeltaMove.x by fixedDeltaTime times 10 (0.2 of the
            // way at a 0.02 s step), then adds a fixed 3-degree turn in the drag direction.
            this.player.transform.rotation = Quaternion.Lerp(this.player.transform.rotation, Quaternion.Euler(euler.x, euler.y + gesture.DeltaMove.x, euler.z), Time.fixedDeltaTime * swipeOffSet);
            if(gesture.DeltaMove.x > 0f)
            {
                this.player.transform.Rotate(Vector3.up * 3f);
            }
            if (gesture.DeltaMove.x < 0f)
            {
                this.player.transform.Rotate(Vector3.up * (-3f));
            }
        }
    }

    public void PlayerTouchStart()
    {
        isPlayerTouch = true;
    }

    public void PlayerTouchEnd()
    {
        isPlayerTouch = false;
    }
}
