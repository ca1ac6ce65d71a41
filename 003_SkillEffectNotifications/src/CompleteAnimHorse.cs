using UnityEngine;

/// <summary>
/// Sends a message to the parent HorseController once per entry into the state, the first frame the
/// clip passes its end.
/// </summary>
public class CompleteAnimHorse : StateMachineBehaviour {
    public string SendMessageFunction;

    bool once;
    HorseController hc;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        once = true;

        // The controller is looked up once and cached for later entries into the state.
        if(hc == null) {
            hc = animator.GetComponentInParent<HorseController>();
        }
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if(!once) {
            return;
        }

        // normalizedTime counts loops, so above 1 means the first pass is over; a state exited
        // earlier never sends.
        if(stateInfo.normalizedTime > 1) {
            if(!string.IsNullOrEmpty(SendMessageFunction)) {
                hc.gameObject.SendMessage(SendMessageFunction, SendMessageOptions.DontRequireReceiver);
            }
            once = false;
        }
    }
}
