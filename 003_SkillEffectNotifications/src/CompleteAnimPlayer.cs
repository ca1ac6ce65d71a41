using UnityEngine;

/// <summary>
/// Sends the configured message to the in-game GUI manager once per entry, after the first full
/// pass.
/// </summary>
public class CompleteAnimPlayer : StateMachineBehaviour {
    public string SendMessageFunction;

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

        // An empty message name still clears the flag, so nothing is sent for this entry.
        if(stateInfo.normalizedTime > 1) {
            if(!string.IsNullOrEmpty(SendMessageFunction)) {
                GameGUIManager.Instance.SendMessage(SendMessageFunction, SendMessageOptions.DontRequireReceiver);
            }
            once = false;
        }
    }
}
