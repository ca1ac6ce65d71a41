using UnityEngine;
using DLL_Common;

/// <summary>
/// Only tracks whether the state has completed one pass; nothing else is triggered.
/// </summary>
public class CompleteHpGoldEffect : StateMachineBehaviour {
	public bool once;
	
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        once = true;
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if(!once) {
            return;
        }

        // Clears the flag after the first full pass, so later frames return early.
        if(stateInfo.normalizedTime > 1) {
			once = false;
        }
    }
}
