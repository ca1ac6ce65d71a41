using UnityEngine;
using DLL_Common;

/// <summary>
/// Reports completion either after one full pass or on exit, whichever comes first, and never both
/// for the same entry.
/// </summary>
public class CompleteIngameGUIAnimation : StateMachineBehaviour {
    public string animName = string.Empty;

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

        if(stateInfo.normalizedTime > 1) {
            GameGUIManager.Instance.SendMessage("OnCompleteAnimation", animName, SendMessageOptions.DontRequireReceiver);
			once = false;
        }
    }
	
	/// <summary>
	/// Covers states left before normalizedTime reaches 1, so the GUI still hears of completion.
	/// </summary>
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if(!once) {
            return;
        }
		
		GameGUIManager.Instance.SendMessage("OnCompleteAnimation", animName, SendMessageOptions.DontRequireReceiver);
		once = false;
    }
}
