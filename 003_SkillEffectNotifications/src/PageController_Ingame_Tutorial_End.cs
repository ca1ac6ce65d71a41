/*
 * A plain MonoBehaviour panel that is shown and hidden by toggling its GameObject. OK only hides
 * it, while Cancel sends a tutorial skip request and leaves the panel as it is.
 */
using Newtonsoft.Json;
using UnityEngine;
using DataTables;

public class PageController_Ingame_Tutorial_End : MonoBehaviour
{
	//------------------------
	void Awake()
	{
		EventDelegate _ed = new EventDelegate(this, "OnClickClose");
		Util.FindChildRecursive(gameObject, "Button_OK").GetComponent<UIButton>().onClick.Add(_ed);
		
		_ed = new EventDelegate(this, "OnClickSkipTutorial");
		Util.FindChildRecursive(gameObject, "Button_Cancel").GetComponent<UIButton>().onClick.Add(_ed);
	}

	public void OpenPage()
	{
		gameObject.SetActive(true);
	}

	public void OnClickClose()
	{
        gameObject.SetActive(false);
	}

	void OnClickSkipTutorial()
	{
		WebSocketGameStateTurnMy.Instance.Request_Tutorial_Skip();
	}
}
