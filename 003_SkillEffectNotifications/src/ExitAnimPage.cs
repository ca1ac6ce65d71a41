using UnityEngine;

/// <summary>
/// Reports to the pages when the state is left, however it ended.
/// </summary>
public class ExitAnimPage : StateMachineBehaviour {
	public string page_name = string.Empty;	// 비우면 모든 페이지에 보낸다.
	public string anim_name = string.Empty;	// 주인(proto)를 가지고 있는 페이지에서 체크할 이름. 

	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if(string.IsNullOrEmpty(page_name))
		{
			PageManager.Instance.AllPageSend("OnCompleteAnimPage", anim_name);
		}
		else
		{
        		// Unlike CompleteAnimPage, a page name that finds no object is not checked here.
        		PageManager.Instance.GetPageGameObject(page_name).SendMessage("OnCompleteAnimPage", anim_name, SendMessageOptions.DontRequireReceiver);
        	}
    	}
}
