/*
 * Reads joystick axes each frame and turns them into a camera-relative facing direction. It
 * rotates the player toward that direction through a restartable coroutine, and feeds smoothed
 * forward and side values to the animator. Only rotation and the isMove, pForward and pSide
 * parameters are changed here.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerMovementController : MonoBehaviour
{
    public float ROTATE_SPEED = 2f;
    public float lerpFactor = 1f;
    public GameObject autoAim;

    public float xAxis, yAxis, firingX, firingY;
    public Animator playerAnim;
    public PlayerInputController inputController;
    public bool gunTaken = false;

    Transform _playerTransform;
    Transform _mainCameraTransform;
    bool fire = false;
    float prev_Value = 0;
    float forwardValue = 0, sideValue = 0;

    // Use this for initialization
    void Start()
    {
        _playerTransform = this.transform;
    }

    // Update is called once per frame
    void Update()
    {
        InputFromJoystick();
    }
    public void InputFromJoystick()
    {
        xAxis = inputController.GetAxis("Horizontal");
        yAxis = inputController.GetAxis("Vertical");

        PlayerMovement(xAxis, yAxis);
    }

    public void PlayerMovement(float x_Axis,float y_Axis)
    {
        // Handling Movement
        float x_Input = x_Axis;
        float z_Input = y_Axis;

        // Looked up on every call, so a camera tagged MainCamera must exist.
        _mainCameraTransform = Camera.main.GetComponent<Transform>();


        // Dead zone: (0.1, 0.15) becomes zero with isMove false, while (0.3, 0.1) keeps both
        // values because one axis passes.
        if (Mathf.Abs(x_Input) < 0.2f && Mathf.Abs(z_Input) < 0.2f)
        {
            playerAnim.SetBool("isMove", false);
            x_Input = 0;
            z_Input = 0;
        }
        else
        {
            playerAnim.SetBool("isMove", true);
        }

        // The firing axes get the same 0.2 dead zone.
        if(Mathf.Abs(firingX) < 0.2f && Mathf.Abs(firingY) < 0.2f)
        {
            firingX = 0;
            firingY = 0;
        }
        Vector3 movement = new Vector3(x_Input, 0, z_Input);
        Vector3 windMovement = new Vector3(x_Input, 0, z_Input);
        if (!gunTaken)// if gun in not taken by player do normal rotation
        {
            CommonMovementMethod(movement);
        }
        else
        {
            CommonMovementMethod(windMovement);
        }
        forwardValue = Mathf.Lerp(forwardValue, y_Axis, Time.deltaTime * lerpFactor);
        // Forward eases by deltaTime times lerpFactor, but side uses lerpFactor alone. With the
        // default of 1, sideValue equals x_Axis every frame.
        sideValue = Mathf.Lerp(sideValue, x_Axis, lerpFactor);
        playerAnim.SetFloat("pForward", forwardValue);
        playerAnim.SetFloat("pSide", sideValue);
    }

    void CommonMovementMethod(Vector3 movement){

        // Input forward becomes the camera's forward. Zeroing y and normalizing keeps the
        // direction flat and of unit length, and zero input stays zero.
        movement = _mainCameraTransform.TransformDirection(movement);
        movement.y = 0;
        movement.Normalize();
        FaceDirection(movement);

    }

    public void FaceDirection(Vector3 direction)
    {
        if (this.gameObject.activeSelf)
        {
            // Stops the previous turn before starting a new one. StopCoroutine by name only
            // matches coroutines started by name.
            this.StopCoroutine("RotateCoroutine");
            this.StartCoroutine("RotateCoroutine", direction);
        }
    }

    IEnumerator RotateCoroutine(Vector3 direction)
    {
        // A zero direction leaves the current facing unchanged.
        if (direction == Vector3.zero) yield break;

        Quaternion lookRotation = Quaternion.LookRotation(direction);

        do
        {
            lookRotation.eulerAngles = new Vector3(lookRotation.eulerAngles.x, lookRotation.eulerAngles.y, lookRotation.eulerAngles.z);
            // At ROTATE_SPEED 2 and 60 fps, each frame covers about 3.3% of the remaining angle.
            _playerTransform.rotation = Quaternion.Lerp(_playerTransform.rotation, lookRotation, ROTATE_SPEED * Time.deltaTime);
            yield return null;
        } while (((direction) - _playerTransform.forward).sqrMagnitude > 0.2f);
    }
}
