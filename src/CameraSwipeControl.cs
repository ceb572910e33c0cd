using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;


/// <summary>
/// Turns the follow camera's RotationY while a single finger drags sideways past a threshold.
/// Vertical drags are only logged.
/// </summary>
public class CameraSwipeControl : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
{
    float _fingerStartTime = 0.0f;
    public SmoothFollow2 smoothFollow;
    Vector2 _fingerStartPos = Vector2.zero;
    float _minSwipeDist = 20.0f;
    float _maxSwipeTime = 0.5f;
    public float swipeSpeed = 1.0f;
    float swipeOffSet = 3f;
    [Space(10)]
    [Header("Events")]
    public UnityEvent OnUp;
    public UnityEvent OnDown;
    public UnityEvent OnLeft;
    public UnityEvent OnRight;
    public UnityEvent OnTap;
    public UnityEvent OnDoubleTap;

    private Vector3 fp;   //First touch position
    private Vector3 lp;   //Last touch position
    private float dragDistance;  //minimum distance for a swipe to be registered


    void Start()
    {
        // Integer math truncates the threshold, e.g. a 1080 px screen gives 162 px.
        dragDistance =  (Screen.height * 15) / 100; //dragDistance is 15% height of the screen
    }

    void Update()
    {
        // Frames with two or more touches are ignored entirely.
        if (Input.touchCount == 1)  //user is touching the screen with a single touch
        {
            Touch touch = Input.GetTouch(0); //get the touch

            if (touch.phase == TouchPhase.Began) //check for the first touch
            {
                fp = touch.position;
                lp = touch.position;
            }
            else if (touch.phase == TouchPhase.Moved) //update the last position based on where they moved
            {
                lp = touch.position;

                // Distance is measured from where the touch began. Once past the threshold, every
                // Moved frame rotates again until the finger lifts.
                if (Mathf.Abs(lp.x - fp.x) > dragDistance || Mathf.Abs(lp.y - fp.y) > dragDistance)
                {   //It's a drag
                                 //check if the drag is vertical or horizontal
                    if (Mathf.Abs(lp.x - fp.x) > Mathf.Abs(lp.y - fp.y))
                    {   //If the horizontal movement is greater than the vertical movement...
                        // Arguments are evaluated left to right, so Lerp receives the old angle
                        // and old+swipeSpeed. The net step is swipeSpeed * min(1, 3*deltaTime),
                        // e.g. 0.05 per frame at 60 fps with swipeSpeed 1.
                        if ((lp.x > fp.x))  //If the movement was to the right)
                        {
                            //Right swipe
                            smoothFollow.RotationY = Mathf.Lerp(smoothFollow.RotationY, smoothFollow.RotationY = smoothFollow.RotationY + swipeSpeed, swipeOffSet* Time.deltaTime);
                        }
                        else
                        {   //Left swipe
                            // Mirrors the right swipe with the same step size, subtracted.
                            smoothFollow.RotationY = Mathf.Lerp(smoothFollow.RotationY, smoothFollow.RotationY = smoothFollow.RotationY - swipeSpeed, swipeOffSet * Time.deltaTime);

                        }
                    }
                    else
                    {   //the vertical movement is greater than the horizontal movement
                        if (lp.y > fp.y)  //If the movement was up
                        {   //Up swipe
                            Debug.Log("Up Swipe");
                        }
                        else
                        {   //Down swipe
                            Debug.Log("Down Swipe");
                        }
                    }
                }
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        
    }
}
