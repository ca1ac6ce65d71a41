using UnityEngine;
using DLL_Common;

/// <summary>
/// Tells the GUI manager a skill use is complete once per entry, after one full pass.
/// </summary>
public class CompleteUseSkill : StateMachineBehaviour {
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

        if(stateInfo.normalizedTime > 1) {
			GameGUIManager.Instance.OnCompleteUseSkill();
			
			once = false;
        }
    }
}
