using UnityEngine;

public class FootStepSound : MonoBehaviour
{
    public AudioSource Footstep;
    public AudioClip[] FootstepSound;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Animation event handlers. FootstepSound needs at least two clips: index 0 for the left foot
    /// and index 1 for the right.
    /// </summary>
    public void LeftFootDownEvent()
    {
        Footstep.PlayOneShot(FootstepSound[0]);
    }

    public void RightFootDownEvent()
    {
        Footstep.PlayOneShot(FootstepSound[1]);
    }
    public void IncrementDistance()
    {
        // Distance counts event calls, not world units.
        GameConstants.Distance++;
    }
}
