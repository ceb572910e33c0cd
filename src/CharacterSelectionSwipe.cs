/*
 * Turns horizontal drag gestures into next and previous character selection, but only while a
 * touch begun through CheckPlayerTouch is held. The controller's flag works as a lock: it is set
 * before each swipe call, so later drags are ignored until the controller clears it.
 */
using UnityEngine;

public class CharacterSelectionSwipe : MonoBehaviour
{
    public DragRecognizer drag;
    public float swipeSpeed = 10;
    float swipeOffSet = 10;
    bool isPlayerTouch;

    public CharacterSelectionController characterSelectionSelection;
	// Use this for initialization
	void Start () {
        drag.OnGesture += OnDrag;
    }
	
	// Update is called once per frame
	void Update () {
    }
    public AudioSource swipeSound;
    public void OnDrag(DragGesture gesture)
    {
        // The sound plays on every drag event, including ones that do not swipe.
        swipeSound.Play();
        // A negative x delta (drag left) selects the next character and a positive one the
        // previous; zero does neither.
        if ( gesture.DeltaMove.x < 0 && !characterSelectionSelection.flag && isPlayerTouch)
        {
            characterSelectionSelection.flag = true;
            characterSelectionSelection.OnSwipeNext();
        }
        if (gesture.DeltaMove.x > 0 && !characterSelectionSelection.flag && isPlayerTouch)
        {
            characterSelectionSelection.flag = true;
            characterSelectionSelection.OnSwipePrevious();            
        }
    }
    public void CheckPlayerTouch()
    {
        isPlayerTouch = true;
    }
    public void CheckPlayerTouchUp()
    {
        isPlayerTouch = false ;
    }

}
