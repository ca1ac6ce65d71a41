using UnityEngine;
using DLL_Common;

/// <summary>
/// Completes the trap attach once per entry, after one full pass of the state.
/// </summary>
public class CompleteAttachTrap : StateMachineBehaviour {
	bool once;

	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        once = true;
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if(!once) {
            return;
        }

        if(stateInfo.normalizedTime > 1) {
			// The component is looked up only when needed, at the moment of completion.
			AttachTrap at = animator.GetComponentInParent<AttachTrap>();
			at.CompleteAttachTrap();
			
            once = false;
        }
    }
}
