using UnityEngine;

/// <summary>
/// Tells every page this animation ended, once per entry, after one full pass.
/// </summary>
public class DisappearStateMachineBehaviour : StateMachineBehaviour {
	public string anim_name;
	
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

        // Unlike CompleteAnimPage there is no page filter; all pages always receive it.
        if(stateInfo.normalizedTime > 1) {
			PageManager.Instance.AllPageSend("OnCompleteAnimPage", anim_name);
			once = false;
        }
    }
}
