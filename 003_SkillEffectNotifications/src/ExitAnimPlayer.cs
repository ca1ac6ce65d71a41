using UnityEngine;

/// <summary>
/// Sends the configured message on leaving the state; an empty name sends nothing.
/// </summary>
public class ExitAnimPlayer : StateMachineBehaviour {
    public string SendMessageFunction;

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if(!string.IsNullOrEmpty(SendMessageFunction)) {
            GameGUIManager.Instance.SendMessage(SendMessageFunction, SendMessageOptions.DontRequireReceiver);
        }
    }
}
