using UnityEngine;

/// <summary>
/// Sends the configured message to the in-game GUI manager on every entry into the state.
/// </summary>
public class EnterAnimPlayer : StateMachineBehaviour {
    public string SendMessageFunction;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		GameGUIManager.Instance.SendMessage(SendMessageFunction, SendMessageOptions.DontRequireReceiver);
    }
}
