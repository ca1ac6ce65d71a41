using UnityEngine;

/// <summary>
/// Reports completion to one named page, or to every page when the name is empty.
/// </summary>
public class CompleteAnimPage : StateMachineBehaviour {
	public string page_name = string.Empty;	// 비우면 모든 페이지에 보낸다.
	public string anim_name;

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
			if(string.IsNullOrEmpty(page_name))
			{
				PageManager.Instance.AllPageSend("OnCompleteAnimPage", anim_name);
			}
			else if(null != PageManager.Instance.GetPageGameObject(page_name))
			{
				PageManager.Instance.GetPageGameObject(page_name).SendMessage("OnCompleteAnimPage", anim_name, SendMessageOptions.DontRequireReceiver);
			}
            once = false;
        }
    }
}
