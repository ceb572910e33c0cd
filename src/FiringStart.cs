/*
 * Clears the shared reload flag each time the animator enters this state.
 */
using UnityEngine;

public class FiringStart : StateMachineBehaviour {
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
		GameConstants.isReload =false;
    }
}
