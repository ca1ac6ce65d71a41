using UnityEngine;
using DLL_Common;

/// <summary>
/// Reports skill cancel completion on leaving the state, once per entry.
/// </summary>
public class CompleteGameGUICancelSkill : StateMachineBehaviour {
	public bool once;
	
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        once = true;
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if(!once) {
            return;
        }
 
		// Sent without DontRequireReceiver, so Unity logs an error when no receiver handles it.
		animator.gameObject.SendMessage("OnCompleteSkillCancel");
        once = false;
    }
}
