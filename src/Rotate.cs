/*
 * Spins the object every physics step around the local axis chosen by Direction, at speed degrees
 * per second. For first aid bags it also starts an endless LeanTween ping-pong scale.
 */
using UnityEngine;
public class Rotate : MonoBehaviour {

    public enum Directions { UP, DOWN, LEFT, RIGHT, FORWARD, BACK, ALL };

    public Directions Direction;
    public bool isFirstAidBag;
    public float speed = 100;

    float AnimationScale = 1.3f;
    float AnimationSpeed = 0.5f;
    // Use this for initialization
    void Start () {
        if(isFirstAidBag)
        {
            // Grows to 1.3 times the current size and back, each leg over 0.5 seconds; a scale of
            // 1 swings between 1 and 1.3.
            LeanTween.scale(gameObject, gameObject.transform.localScale * AnimationScale, AnimationSpeed).setLoopPingPong();
        }
    }
	
    private void FixedUpdate()
    {
        if (Direction == Directions.UP)
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step. At speed 100 and a 0.02 s
            // step, each step turns 2 degrees.
            transform.localRotation *= Quaternion.AngleAxis(speed * Time.deltaTime, Vector3.up);
        }
        else if (Direction == Directions.DOWN)
        {
            // UP and DOWN, LEFT and RIGHT, FORWARD and BACK use opposite axes, so each pair spins
            // the same amount in opposite senses.
            transform.localRotation *= Quaternion.AngleAxis(speed * Time.deltaTime, Vector3.down);
        }
        else if (Direction == Directions.LEFT)
        {
            transform.localRotation *= Quaternion.AngleAxis(speed * Time.deltaTime, Vector3.left);
        }
        else if (Direction == Directions.RIGHT)
        {
            transform.localRotation *= Quaternion.AngleAxis(speed * Time.deltaTime, Vector3.right);
        }
        else if (Direction == Directions.FORWARD)
        {
            transform.localRotation *= Quaternion.AngleAxis(speed * Time.deltaTime, Vector3.forward);
        }
        else if (Direction == Directions.BACK)
        {
            transform.localRotation *= Quaternion.AngleAxis(speed * Time.deltaTime, Vector3.back);
        }
        else if (Direction == Directions.ALL)
        {
            // ALL turns about the diagonal (1, 1, 1) axis.
            transform.localRotation *= Quaternion.AngleAxis(speed * Time.deltaTime, Vector3.one);
        }
    }
}
