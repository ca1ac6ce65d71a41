/*
 * Shows one language choice in the options popup. SetNation stores the language and loads the font
 * from "Font/" plus its name for both labels. It then routes the button click to OnClickNation on
 * the given page, passing this component, and shows the on or off state by comparing the stored
 * language with the user's language.
 */
using UnityEngine;
using DLL_Common.Enums;

public class Controller_Popup_Option_Language_Nation : MonoBehaviour {
	
	private UILabel lbNation;
	private UILabel lbNationOff;
	
	private UIButton btNation;
	private GameObject goOn,goOff;
	
	public DLL_Common.Enums.SystemLanguage lang = DLL_Common.Enums.SystemLanguage.Unknown;
	
	// Use this for initialization
	public void Awake () {
		lbNation = Util.FindChildRecursive (this.gameObject, "Label_Nation").GetComponent<UILabel> ();
		lbNationOff = Util.FindChildRecursive (this.gameObject, "Label_Nation_Off").GetComponent<UILabel> ();
		// btNation and goOff both come from the "Button_Off" child.
		btNation = Util.FindChildRecursive (this.gameObject, "Button_Off").GetComponent<UIButton> ();
		goOn = Util.FindChildRecursive (this.gameObject, "Button_nor");
		goOff = Util.FindChildRecursive (this.gameObject, "Button_Off");
	}
	
	public void SetNation(DLL_DataTables.Language.LanguageConsts _nation,PageController_Lobby_Popup_Option_Language _lang) {
		
		
		lang = _nation.language;
		
		lbNation.trueTypeFont = ObjectLoader.Instance.Load("Font/" + _nation.fontname) as Font;
		lbNation.text = Util.GetCaption(_nation.languagename);
		
		lbNationOff.trueTypeFont = ObjectLoader.Instance.Load("Font/" + _nation.fontname) as Font;
		lbNationOff.text = Util.GetCaption(_nation.languagename);
		
		
		// The handler is bound by method name. parameters[0] carries this component so the page
		// can tell which language was clicked.
		EventDelegate n_btc = new EventDelegate(_lang,"OnClickNation");
		n_btc.parameters[0] = Util.MakeParameter(this,typeof(Controller_Popup_Option_Language_Nation));
		// The click list is cleared first, so calling SetNation again replaces the handler instead
		// of adding a second one.
		btNation.onClick.Clear();
		btNation.onClick.Add(n_btc);
		
		//현재 언어랑 현재 버튼의 ID를 비교합니다.
		if(lang==MyUserData.instance.language)
		{
			goOn.SetActive(true);
			goOff.SetActive(false);
		}
		else
		{
			goOn.SetActive(false);
			goOff.SetActive(true);
		}
		
	}
}
