using UnityEngine;

/// <summary>
/// Sends the configured message to the lobby GUI manager once per entry, after the first full pass
/// of the state.
/// </summary>
public class CompleteAnimLobby : StateMachineBehaviour {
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

        // Above 1 means one full pass has ended; the once flag stops repeats on looping clips.
        if(stateInfo.normalizedTime > 1) {
            if(!string.IsNullOrEmpty(SendMessageFunction)) {
                LobbyGUIManager.Instance.SendMessage(SendMessageFunction, SendMessageOptions.DontRequireReceiver);
            }
            once = false;
        }
    }
}
