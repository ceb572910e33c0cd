using UnityEngine;

/// <summary>
/// Raises the shared reload flag while the animator is in this state. FireController will not fire
/// while it is set.
/// </summary>
public class ReloadBehaviour : StateMachineBehaviour
{

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GameConstants.isReload = true;
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GameConstants.isReload = false;
    }
}
