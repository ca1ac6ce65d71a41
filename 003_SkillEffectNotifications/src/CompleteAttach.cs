using UnityEngine;
using DLL_Common;

/// <summary>
/// Completes the attach effect as soon as the state is entered, not when it ends.
/// </summary>
public class CompleteAttach : StateMachineBehaviour {

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        AttachEffect ae = animator.GetComponentInParent<AttachEffect>();
        ae.CompleteAttach();
    }
}
