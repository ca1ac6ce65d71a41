/*
 * Keeps a registry of UI page GameObjects by name and controls which pages are shown, in what
 * stacking order and under which dim overlay. Pages come from prefabs listed in the inspector at
 * Awake, or are loaded from Resources on first request, and every page starts inactive. Each open
 * adds 3 to the shared pageCount and hands the page a value derived from it, while each close or
 * hide takes 3 back. GetCurrentPageName treats the active page with the highest PageCount as the
 * top one, and the open, close and dim logic all rely on that choice. Linked pages replace one
 * another: the hidden ones are stacked in linkedPageNameList and restored by ClosePage, and most
 * page-specific calls reach their page only through SendMessage, so a missing receiver is ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using TNSystem;

public class PageManager : MonoBehaviour {

	/// <summary>
	/// Prefix joined directly to a page name to form the Resources path in LoadAndRegisterPage, so
	/// it must end with its own separator; for example, a prefix "UI/" with the name "Lobby_Pet"
	/// loads "UI/Lobby_Pet".
	/// </summary>
	public string registeredFolderName = string.Empty;
	/// <summary>
	/// Every known page instance, keyed by name. Only Awake and LoadAndRegisterPage add entries and
	/// nothing here removes them, so a page stays registered, and inactive while closed, for the
	/// life of this component.
	/// </summary>
	public Dictionary<string, GameObject> registeredPagesDic = new Dictionary<string, GameObject>();
	/// <summary>
	/// Running total that rises by 3 for each page opened and falls by 3 for each page closed or
	/// hidden; AllClose resets it to 0. Example: after two pages are opened from 0 it is 6, the
	/// second page was sent Open(5) and a dim for it sat at depth 4.
	/// </summary>
	public int pageCount;

	public Transform pageHolder_center;
	public Transform pageHolder_bottom;
	public Transform tran_black;
	public GameObject showObject;
	public GameObject showObject2;
	public GameObject mainButtons;

	/// <summary>
	/// Prefabs instantiated and registered in Awake; the list is emptied afterwards, so it is read
	/// only once.
	/// </summary>
	public List<PageController> registeredPagesList;
	/// <summary>
	/// Stack of link pages that were hidden when another link page opened over them. ClosePage
	/// reopens the last entry when a link page closes, and every open first removes the page's own
	/// name so that it is not restored a second time.
	/// </summary>
	public List<string> linkedPageNameList = new List<string>();

	/// <summary>
	/// The dim overlay instance created in Awake; its UIPanel depth and its OpenBlack/CloseBlack
	/// messages follow whichever top page needs a backdrop.
	/// </summary>
	GameObject black;

	// Singleton instance.
	private static PageManager _instance;

	// Singleton pattern 
	public static PageManager Instance 
	{
		// Falls back to FindObjectOfType and, if no PageManager exists in the scene, creates a new
		// GameObject with the component added. Awake never assigns _instance, so this first lookup
		// is what caches the instance already in the scene.
		get
		{
			// If the _instance is not valid..
			if(_instance == null)
			{
				// ... find it!
				_instance = FindObjectOfType(typeof(PageManager)) as PageManager;
				
				// If it is still not valid..
				if(_instance == null)
				{
					// It's not on this GameObject - So create a new
					// dummy GameObject to attach the component to.
					GameObject singletonObject = new GameObject();
					singletonObject.name = "PageManager";
					
					// Add the component, and make that the _instance.
					_instance = singletonObject.AddComponent(typeof(PageManager)) as PageManager;
				}
			}
			
			return _instance;
		}
	}

	/// <summary>
	/// Builds the registry from the inspector list, then creates the dim overlay and starts it
	/// closed.
	/// </summary>
	void Awake()
	{
		// Either branch instantiates the listed prefabs in the same way; registeredFolderName only
		// matters later, when LoadAndRegisterPage resolves a page that was not in the list.
		if(String.IsNullOrEmpty (registeredFolderName))
		{
			foreach(PageController page in registeredPagesList)
			{
				// Empty slots in the inspector list are skipped rather than registered.
				if(page == null)
				{
					continue;
				}
				
				GameObject pageGameObject = Instantiate (page.gameObject) as GameObject;

				// Pages flagged anchor_bottom go under the bottom holder; every other page goes
				// under the centre holder.
				if(page.anchor_bottom == false)
				{
					pageGameObject.transform.parent = pageHolder_center;	
				}
				else
				{
					pageGameObject.transform.parent = pageHolder_bottom;
				}

				// The local transform is reset so that the prefab's own offsetPos is the only
				// displacement from its holder.
				pageGameObject.transform.localPosition = Vector3.zero + page.offsetPos;

				pageGameObject.transform.localScale = Vector3.one;
				pageGameObject.transform.localRotation = Quaternion.identity;

				// Renames the clone to the prefab name, dropping Unity's "(Clone)" suffix, so that
				// the GameObject name matches the dictionary key GetCurrentPageName returns.
				pageGameObject.name = page.name;
				
				pageGameObject.AddComponent<UIPanel>(); 

				// Dictionary.Add throws on a repeated key, so two listed prefabs with the same
				// name stop Awake at the second one.
				registeredPagesDic.Add (page.name, pageGameObject);

				// Deactivated so that registration alone shows nothing; the open methods activate
				// pages later.
				pageGameObject.SetActive (false);
			}
		}
		else
		{
			foreach(PageController page in registeredPagesList)
			{
				
				if(page == null)
				{
					continue;
				}
				
				GameObject pageGameObject = Instantiate( page.gameObject) as GameObject;
				
				if(page.anchor_bottom == false)
				{
					pageGameObject.transform.parent = pageHolder_center;	
				}
				else
				{
					pageGameObject.transform.parent = pageHolder_bottom;
				}

				pageGameObject.transform.localPosition = Vector3.zero + page.offsetPos;
				
				pageGameObject.transform.localScale = Vector3.one;
				pageGameObject.transform.localRotation = Quaternion.identity;
				
				pageGameObject.name = page.name;
				
				pageGameObject.AddComponent<UIPanel>(); 
				
				registeredPagesDic.Add (page.name, pageGameObject);
				
				pageGameObject.SetActive (false);
			}
		}


		registeredPagesList.Clear ();


		// Loads the overlay prefab from Resources by a fixed name; SetAnchor stretches its sprite
		// to the UI root with a 10-unit margin on each side.
		black = Instantiate( Resources.Load ("Black_")) as GameObject;
		black.name = "Black";
		UISprite sprite_black = black.GetComponentInChildren<UISprite>();
		sprite_black.SetAnchor (Util.GetRoot(this.gameObject), -10, -10, 10, 10);
		// Parented under this object by default, and moved under tran_black when that is assigned.
		black.transform.parent = this.gameObject.transform;
		if(tran_black != null)
		{
			black.transform.parent = tran_black;
		}
		
		black.transform.localScale = Vector3.one;
		black.transform.localPosition = Vector3.zero;
		
		// Starts the overlay closed, with 0 as its argument.
		black.SendMessage ("CloseBlack", 0, SendMessageOptions.DontRequireReceiver);

		SetShowObject();
	}

	void SetShowObject2()
	{
	}

	void SetShowObject()
	{
	}

	/// <summary>
	/// Scans the active pages and returns the name of the one with the greatest PageCount; on a tie
	/// the first one seen is kept, because the comparison is strict. It returns an empty string
	/// when no page is active, and also when every active page has a PageCount of -1 or lower,
	/// since top starts at -1. Example: active pages at PageCount 2 and 5 give the name of the
	/// second.
	/// </summary>
	public string GetCurrentPageName()
	{
		int top = -1;
		string temp = string.Empty;
		
		foreach(KeyValuePair<string, GameObject > pageIter in registeredPagesDic)
		{
			
			// Reads PageController from each entry, so every registered page is expected to carry
			// one.
			PageController page = pageIter.Value.GetComponent<PageController>();
			
			if (page.gameObject.activeInHierarchy == false)
			{
				continue;
			}
			
			if (page.PageCount > top)
			{
				top = page.PageCount;
				temp = page.gameObject.name;
			}
		}
		

		return temp;
	}

	/// <summary>
	/// Calls GetCurrentPageName once per registry entry and returns the matching GameObject, or
	/// null when no page is current.
	/// </summary>
	public GameObject GetCurrentPageGameObject()
	{
		GameObject go = null;
		foreach(KeyValuePair<string, GameObject > pageIter in registeredPagesDic)
		{
			if(pageIter.Key == GetCurrentPageName ())
			{
				go = pageIter.Value;
			}
		}
		
		return go;
	}

	/// <summary>
	/// Returns the named page only when it is registered and active; unlike GetPageGameObject, it
	/// never loads anything.
	/// </summary>
	public GameObject GetActivePageGameObject(string _name)
	{
		GameObject go = null;
		
		foreach(KeyValuePair<string, GameObject > pageIter in registeredPagesDic)
		{
			if(pageIter.Key == _name)
			{
				if(true == IsActivePage (_name))
				{
					go = pageIter.Value;
				}
			}
		}
		
		return go;
	}

	/// <summary>
	/// Looks the page up and, if it is absent, loads it from Resources through LoadAndRegisterPage
	/// and searches again. A name that resolves in Resources therefore always yields an instance,
	/// which stays inactive unless it was already opened.
	/// </summary>
	public GameObject GetPageGameObject(string _name)
	{
		GameObject go = null;
		
		foreach(KeyValuePair<string, GameObject > pageIter in registeredPagesDic)
		{
			if(pageIter.Key == _name)
			{
				go = pageIter.Value;
			}
		}

		if(null == go)
		{
			LoadAndRegisterPage(_name);

			foreach(KeyValuePair<string, GameObject > pageIter in registeredPagesDic)
			{
				if(pageIter.Key == _name)
				{
					go = pageIter.Value;
				}
			}
		}

		return go;
	}

	/// <summary>
	/// Lookup-only variant: returns null for an unregistered name and never loads.
	/// </summary>
	public GameObject GetPageGameObject_EmptyNull(string _name)
	{
		GameObject go = null;
		
		foreach(KeyValuePair<string, GameObject > pageIter in registeredPagesDic)
		{
			if(pageIter.Key == _name)
			{
				go = pageIter.Value;
			}
		}

		return go;
	}

	/// <summary>
	/// Returns false for an unknown name instead of throwing, so it can be called before a page has
	/// ever been loaded.
	/// </summary>
	public bool IsActivePage(string _name)
	{
		if(!registeredPagesDic.ContainsKey (_name))
			return false;

		return registeredPagesDic[_name].activeInHierarchy;
	}
	
	/// <summary>
	/// True as soon as any registered page is active in the hierarchy.
	/// </summary>
	public bool IsActivePageCheck()
	{
		foreach(KeyValuePair<string, GameObject > pageIter in registeredPagesDic)
		{
			if(registeredPagesDic[pageIter.Key].activeInHierarchy)
			{
				return true;
			}
		}
		
		return false;
	}

	public void HotMenuPageAllClose()
	{
	}

	/// <summary>
	/// These helper pages take three slots, as OpenPage does, since ClosePage gives back three.
	/// They do not set the dim or check priority.
	/// </summary>
	public void OpenCharacterPage(string _contents, DelegateClose _closeDele)
	{
		Debug.Log ("OpenCharacterPage");
		// Acts only when the page is closed, so calling again while it is open changes nothing.
		// This path does not load pages, so the indexer throws KeyNotFoundException if
		// "PageCharacter" was never registered.
		if(false == registeredPagesDic["PageCharacter"].activeInHierarchy)
		{
			pageCount += 3;
			NGUITools.SetActive (registeredPagesDic["PageCharacter"], true);
			// Receives pageCount itself, not pageCount - 1 as OpenPage sends. Example: from
			// pageCount 3, the page gets 6 here, where OpenPage would have sent 5.
			registeredPagesDic["PageCharacter"].SendMessage ("Open", pageCount, SendMessageOptions.DontRequireReceiver);
			registeredPagesDic["PageCharacter"].SendMessage ("SetContents", _contents, SendMessageOptions.DontRequireReceiver);
			registeredPagesDic["PageCharacter"].SendMessage ("SetDeleClose", _closeDele, SendMessageOptions.DontRequireReceiver);
		}
	}

	//OpenCharacterIngamePage
	public void OpenCharacterIngamePage(string _contents, DelegateClose _closeDele, bool _isTouchClose = true)
	{
		// When the page is already open, only its contents and close delegate are replaced; the
		// touch-close flag keeps its earlier value.
		if(false == registeredPagesDic["PageCharacterInGame"].activeInHierarchy)
		{
			pageCount += 3;
			NGUITools.SetActive (registeredPagesDic["PageCharacterInGame"], true);
			registeredPagesDic["PageCharacterInGame"].SendMessage ("Open", pageCount, SendMessageOptions.DontRequireReceiver);
			registeredPagesDic["PageCharacterInGame"].SendMessage ("SetContents", _contents, SendMessageOptions.DontRequireReceiver);
			registeredPagesDic["PageCharacterInGame"].SendMessage ("SetTouchClose", _isTouchClose, SendMessageOptions.DontRequireReceiver);
			registeredPagesDic["PageCharacterInGame"].SendMessage ("SetDeleClose", _closeDele, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			registeredPagesDic["PageCharacterInGame"].SendMessage ("SetContents", _contents, SendMessageOptions.DontRequireReceiver);
			registeredPagesDic["PageCharacterInGame"].SendMessage ("SetDeleClose", _closeDele, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void OpenMermaidTextPage(string _text, string _mermaid, bool _isTouchClose = true)
	{
		// The first opening goes through OpenPage, so this page gets the dim, sound, priority and
		// link handling. While the page is open, only the text and sprite are resent.
		if(false == registeredPagesDic["Mermaid_Text"].activeInHierarchy)
		{
			OpenPage ("Mermaid_Text");
			registeredPagesDic["Mermaid_Text"].SendMessage ("SetContents", _text, SendMessageOptions.DontRequireReceiver);
			registeredPagesDic["Mermaid_Text"].SendMessage ("SetSprite", _mermaid, SendMessageOptions.DontRequireReceiver);
			registeredPagesDic["Mermaid_Text"].SendMessage ("SetTouchClose", _isTouchClose, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			registeredPagesDic["Mermaid_Text"].SendMessage ("SetContents", _text, SendMessageOptions.DontRequireReceiver);
			registeredPagesDic["Mermaid_Text"].SendMessage ("SetSprite", _mermaid, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void SetMermaidFinger(Vector3 pos, bool active)
	{
		// Each Mermaid_Text helper from here on sends only while that page is active, and each
		// requires the page to be registered, because the indexer throws for a missing key.
		if(registeredPagesDic["Mermaid_Text"].activeInHierarchy)
		{
			registeredPagesDic["Mermaid_Text"].SendMessage("SetFingerWorldPos", pos, SendMessageOptions.DontRequireReceiver);
			registeredPagesDic["Mermaid_Text"].SendMessage("SetActiveFinger", active, SendMessageOptions.DontRequireReceiver);
		}
	}

	//SetMermaidPosition
	public void SetMermaidPosition(bool forward)
	{
		if(registeredPagesDic["Mermaid_Text"].activeInHierarchy)
		{
			registeredPagesDic["Mermaid_Text"].SendMessage("SetPagePos", forward, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void SetMermaidNextLabel(bool active)
	{
		if(registeredPagesDic["Mermaid_Text"].activeInHierarchy)
		{
			registeredPagesDic["Mermaid_Text"].SendMessage("SetActiveNext", active, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void SetMermaidCloseButton(bool active)
	{
		if(registeredPagesDic["Mermaid_Text"].activeInHierarchy)
		{
			registeredPagesDic["Mermaid_Text"].SendMessage("SetActiveCloseButton", active, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void SetMermaidTouchActive(bool active)
	{
		if(registeredPagesDic["Mermaid_Text"].activeInHierarchy)
		{
			registeredPagesDic["Mermaid_Text"].SendMessage("SetActiveTouchNext", active, SendMessageOptions.DontRequireReceiver);
		}
	}

	//RefreshMermaidTextPage
	public void RefreshMermaidTextPage(string contents, string sprite)
	{
		if(registeredPagesDic["Mermaid_Text"].activeInHierarchy)
		{
			registeredPagesDic["Mermaid_Text"].SendMessage ("PageRefresh", contents, SendMessageOptions.DontRequireReceiver);
			registeredPagesDic["Mermaid_Text"].SendMessage ("SetSprite", sprite, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Coroutine-style wrapper that forwards the tab object to Lobby_Deco when that page is active,
	/// then yields false once.
	/// </summary>
	public IEnumerator<bool> Co_RefreshDecoTab(GameObject go)
	{
		if(registeredPagesDic["Lobby_Deco"].activeInHierarchy)
		{
			registeredPagesDic["Lobby_Deco"].SendMessage("OnClickTab", go, SendMessageOptions.DontRequireReceiver);
		}
		yield return false;
	}

	public void CloseMermaidTextPage()
	{
		// Takes the same path as any other close, including the game-over guard and the delegate
		// call in ClosePage.
		ClosePage ("Mermaid_Text");
	}

	public void OpenWaitServerPage()
	{
		// Takes 3 slots like the helpers above but without dim or priority handling; a second call
		// while the page is open does nothing.
		if(false == registeredPagesDic["PageWaitServer"].activeInHierarchy)
		{
			pageCount += 3;
			NGUITools.SetActive (registeredPagesDic["PageWaitServer"], true);
			registeredPagesDic["PageWaitServer"].SendMessage ("Open", pageCount, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Opens the popup through OpenPage when it is closed; when it is already open, it resends
	/// Refresh and keeps its place instead of stacking again. Contents are set on both paths, and
	/// the PageControllerPopupYesNo component is returned for the caller to poll. The call throws
	/// if _pageName is unregistered.
	/// </summary>
	public PageControllerPopupYesNo OpenPopupYesNoEvent(string _pageName, string _contents)
	{
		if(false == registeredPagesDic[_pageName].activeInHierarchy)
		{
			OpenPage (_pageName);
		}
		else
		{
			NGUITools.SetActive (registeredPagesDic[_pageName], true);
			registeredPagesDic[_pageName].SendMessage ("Refresh", SendMessageOptions.DontRequireReceiver);
			SetShowObject();
		}
		
		registeredPagesDic[_pageName].SendMessage ("SetContents", _contents, SendMessageOptions.DontRequireReceiver);
		
		return registeredPagesDic[_pageName].GetComponent<PageControllerPopupYesNo>();
	}

	/// <summary>
	/// Iterator version of the popup. After opening the popup and setting its contents, it yields
	/// false at each step while the popup's doing flag is true, then yields the popup's result
	/// once. A caller drives it with MoveNext and reads Current after the final step to get the
	/// answer.
	/// </summary>
	public IEnumerator<bool> OpenPopupYesNo(string _pageName, string _contents)
	{
		if(false == registeredPagesDic[_pageName].activeInHierarchy)
		{
			OpenPage (_pageName);
		}
		else
		{
			NGUITools.SetActive (registeredPagesDic[_pageName], true);
			registeredPagesDic[_pageName].SendMessage ("Refresh", SendMessageOptions.DontRequireReceiver);
			SetShowObject();
		}
		
		registeredPagesDic[_pageName].SendMessage ("SetContents", _contents, SendMessageOptions.DontRequireReceiver);
		
		while(registeredPagesDic[_pageName].GetComponent<PageControllerPopupYesNo>().doing)
		{
			yield return false;
		}

		yield return registeredPagesDic[_pageName].GetComponent<PageControllerPopupYesNo>().result;
	}

	public void SendFunction(string _name, string function)
	{
		// Forwards a parameterless message to the named page only while that page is active.
		if(registeredPagesDic[_name].activeInHierarchy)
		{
			registeredPagesDic[_name].SendMessage (function, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// A page with positive priority closes every other active page whose priority is equal or
	/// higher; a priority of 0 or below skips the check. Example: opening a priority-2 page closes
	/// active pages of priority 2 and 3 and leaves a priority-1 page open.
	/// </summary>
	void CheckPriority(string _name)
	{
		int nowPriority = registeredPagesDic[_name].GetComponent<PageController>().priority;
		if(nowPriority <= 0)
		{
			return;
		}

		foreach(KeyValuePair<string, GameObject > page in registeredPagesDic)
		{
			if(false == registeredPagesDic[page.Key].activeInHierarchy)
			{
				continue;
			}

			if(_name.Equals(page.Key))
			{
				continue;
			}

			if(nowPriority <= registeredPagesDic[page.Key].GetComponent<PageController>().priority)
			{
				// ClosePage never adds or removes dictionary entries, which is what lets it be
				// called inside this foreach.
				ClosePage(page.Key);
			}
		}
	}
	
	/// <summary>
	/// Opens a page with a typed payload and sends the one-argument delegate as SetPageDele; unlike
	/// OpenPage, it never calls SetDeleClose. Unknown names are loaded first.
	/// </summary>
	public void OpenPageSameParamDele<T>(string _name, T _param, DeleGenericOneParam<T> _closeDele)
	{
		if(!registeredPagesDic.ContainsKey (_name))
		{
			LoadAndRegisterPage(_name);
		}

		PageController pc = registeredPagesDic[_name].GetComponent<PageController>();

		bool isNowPageBlackTexture, isNextPageBlackTexture;
		string NowPageName = GetCurrentPageName ();
		if(NowPageName.Equals(string.Empty))
		{
			isNowPageBlackTexture = false;
		}
		else
		{
			isNowPageBlackTexture = registeredPagesDic[NowPageName].GetComponent<PageController>().needBack;
		}

		// Opening a closed page follows these steps: drop any stale link-stack entry for it, hide
		// the current top if both pages are link pages, take the next 3 slots, activate, send Open
		// with pageCount - 1, play the open sound, raise the dim to pageCount - 2 if the page
		// needs it, then apply priority.
		if (!registeredPagesDic[_name].activeInHierarchy) 
		{
			linkedPageNameList.Remove (_name);
			// The current top is hidden and pushed onto linkedPageNameList only when both it and
			// the new page are link pages. HidePage gives back the top's 3 slots before the new
			// page takes 3.
			if (registeredPagesDic[_name].GetComponent<PageController> ().isLinkPage)
			{
				string nowPageName = GetCurrentPageName ();
				
				PageController nowLinkedPage = null;
				
				if (registeredPagesDic.ContainsKey (nowPageName))
				{
					nowLinkedPage = registeredPagesDic[nowPageName].GetComponent<PageController> ();
				}

				//Connected Page Close.
				if (nowLinkedPage != null && nowLinkedPage.isLinkPage)
				{
					linkedPageNameList.Add (nowPageName);
					HidePage (nowPageName);
				}
			}

			pageCount += 3;

			NGUITools.SetActive (registeredPagesDic[_name], true);
			
			// Example: from pageCount 3 the counter becomes 6 and the page gets Open(5); if the
			// page needs a backdrop, the dim panel depth becomes 4, one below the page.
			registeredPagesDic[_name].SendMessage ("Open", pageCount -1, SendMessageOptions.DontRequireReceiver);
			registeredPagesDic[_name].SendMessage ("SetPageData", _param, SendMessageOptions.DontRequireReceiver);
			registeredPagesDic[_name].SendMessage ("SetPageDele", _closeDele, SendMessageOptions.DontRequireReceiver);

			PageController PC = registeredPagesDic[_name].GetComponent<PageController>();
			PC.OpenSound ();
			if (PC.needBack)
			{
				UIPanel panel = black.GetComponent<UIPanel>();
				if(panel != null)
				{
					panel.depth = pageCount - 2;
				}
				black.SendMessage ("OpenBlack", pageCount - 2, SendMessageOptions.DontRequireReceiver);
			}

			SetShowObject();
			SetShowObject2();

			CheckPriority(_name);
		}
		else
		{
			// Re-opening an active page swaps PageCount with the current top page and leaves
			// pageCount unchanged. Example: a requested page at 2 and a top at 5 end at 5 and 2.
			// The dim is then resent, first at the requested page's old count minus 1 if the old
			// top needs it, then at the old top's count minus 1 if the requested page needs it.
			// When the requested page already is the top, the swap changes nothing. An empty
			// current name stops here with nothing reordered.
			if (NowPageName.Equals (string.Empty))
			{
				return;
			}

			int NowPageCount = registeredPagesDic [_name].GetComponent<PageController> ().PageCount;
			int NextPageCount = registeredPagesDic [NowPageName].GetComponent<PageController> ().PageCount;
			
			bool isNowPageBlackTexture_2 = registeredPagesDic [_name].GetComponent<PageController> ().needBack;
			bool isNextPageBlackTexture_2 = registeredPagesDic [NowPageName].GetComponent<PageController> ().needBack;
			
			registeredPagesDic [NowPageName].GetComponent<PageController> ().PageCount = NowPageCount;
			registeredPagesDic [_name].GetComponent<PageController> ().PageCount = NextPageCount;

			if (isNextPageBlackTexture_2) 
			{
				black.SendMessage ("OpenBlack", NowPageCount - 1, SendMessageOptions.DontRequireReceiver);
			}
			
			if (isNowPageBlackTexture_2) 
			{
				black.SendMessage ("OpenBlack", NextPageCount - 1, SendMessageOptions.DontRequireReceiver);
			}
			CheckPriority(_name);
		}
	}

	/// <summary>
	/// _setDele reaches the page as the SetPageDele message, while _closeDele is stored through
	/// SetDeleClose after the page has opened. Unknown names are loaded first.
	/// </summary>
	public void OpenPageParamDele<T>(string _name, T _param, DeleGenericNoParam _setDele, DelegateClose _closeDele = null)
	{
		if (!registeredPagesDic.ContainsKey (_name))
		{
			LoadAndRegisterPage(_name);
		}

		PageController pc = registeredPagesDic[_name].GetComponent<PageController>();

		bool isNowPageBlackTexture, isNextPageBlackTexture;
		string NowPageName = GetCurrentPageName ();
		if(NowPageName.Equals(string.Empty))
		{
			isNowPageBlackTexture = false;
		}
		else
		{
			isNowPageBlackTexture = registeredPagesDic[NowPageName].GetComponent<PageController>().needBack;
		}

		if (!registeredPagesDic[_name].activeInHierarchy) 
		{
			linkedPageNameList.Remove (_name);
			if (registeredPagesDic[_name].GetComponent<PageController> ().isLinkPage)
			{
				string nowPageName = GetCurrentPageName ();
				
				PageController nowLinkedPage = null;
				
				if (registeredPagesDic.ContainsKey (nowPageName))
				{
					nowLinkedPage = registeredPagesDic[nowPageName].GetComponent<PageController> ();
				}
				
				//Connected Page Close.
				if (nowLinkedPage != null && nowLinkedPage.isLinkPage)
				{
					linkedPageNameList.Add (nowPageName);
					HidePage (nowPageName);
				}
			}

			pageCount += 3;

			NGUITools.SetActive (registeredPagesDic[_name], true);
			
			registeredPagesDic[_name].SendMessage ("Open", (pageCount - 1), SendMessageOptions.DontRequireReceiver);
			registeredPagesDic[_name].SendMessage ("SetPageData", _param, SendMessageOptions.DontRequireReceiver);
			registeredPagesDic[_name].SendMessage ("SetPageDele", _setDele, SendMessageOptions.DontRequireReceiver);

			PageController PC = registeredPagesDic[_name].GetComponent<PageController>();
			PC.OpenSound ();
			if (PC.needBack)
			{
				UIPanel panel = black.GetComponent<UIPanel>();
				if(panel != null)
				{
					panel.depth = pageCount - 2;
				}
				black.SendMessage ("OpenBlack", pageCount - 2, SendMessageOptions.DontRequireReceiver);
			}

			PC.SetDeleClose (_closeDele);
			SetShowObject();
			SetShowObject2();

			CheckPriority(_name);
		}
		else
		{
			if (NowPageName.Equals (string.Empty))
			{
				return;
			}

			int NowPageCount = registeredPagesDic [_name].GetComponent<PageController> ().PageCount;
			int NextPageCount = registeredPagesDic [NowPageName].GetComponent<PageController> ().PageCount;
			
			bool isNowPageBlackTexture_2 = registeredPagesDic [_name].GetComponent<PageController> ().needBack;
			bool isNextPageBlackTexture_2 = registeredPagesDic [NowPageName].GetComponent<PageController> ().needBack;
			
			registeredPagesDic [NowPageName].GetComponent<PageController> ().PageCount = NowPageCount;
			registeredPagesDic [_name].GetComponent<PageController> ().PageCount = NextPageCount;
			
			if (isNextPageBlackTexture_2) 
			{
				black.SendMessage ("OpenBlack", NowPageCount - 1, SendMessageOptions.DontRequireReceiver);
			}
			
			if (isNowPageBlackTexture_2) 
			{
				black.SendMessage ("OpenBlack", NextPageCount - 1, SendMessageOptions.DontRequireReceiver);
			}
			CheckPriority(_name);
		}
	}

	/// <summary>
	/// Two-type overload: T is the payload for SetPageData, and U is the argument type of the
	/// delegate sent as SetPageDele. It has no SetDeleClose call.
	/// </summary>
	public void OpenPageParamDele<T, U>(string _name, T _param, DeleGenericOneParam<U> _closeDele)
	{
		if (!registeredPagesDic.ContainsKey (_name))
		{
			LoadAndRegisterPage(_name);
		}
		
		PageController pc = registeredPagesDic[_name].GetComponent<PageController>();
		
		bool isNowPageBlackTexture, isNextPageBlackTexture;
		string NowPageName = GetCurrentPageName ();
		if(NowPageName.Equals(string.Empty))
		{
			isNowPageBlackTexture = false;
		}
		else
		{
			isNowPageBlackTexture = registeredPagesDic[NowPageName].GetComponent<PageController>().needBack;
		}
		
		if (!registeredPagesDic[_name].activeInHierarchy) 
		{
			linkedPageNameList.Remove (_name);
			if (registeredPagesDic[_name].GetComponent<PageController> ().isLinkPage)
			{
				string nowPageName = GetCurrentPageName ();
				
				PageController nowLinkedPage = null;
				
				if (registeredPagesDic.ContainsKey (nowPageName))
				{
					nowLinkedPage = registeredPagesDic[nowPageName].GetComponent<PageController> ();
				}
				
				//Connected Page Close.
				if (nowLinkedPage != null && nowLinkedPage.isLinkPage)
				{
					linkedPageNameList.Add (nowPageName);
					HidePage (nowPageName);
				}
			}

			pageCount += 3;
			
			NGUITools.SetActive (registeredPagesDic[_name], true);
			
			registeredPagesDic[_name].SendMessage ("Open", pageCount - 1, SendMessageOptions.DontRequireReceiver);
			registeredPagesDic[_name].SendMessage ("SetPageData", _param, SendMessageOptions.DontRequireReceiver);
			registeredPagesDic[_name].SendMessage ("SetPageDele", _closeDele, SendMessageOptions.DontRequireReceiver);
			
			PageController PC = registeredPagesDic[_name].GetComponent<PageController>();
			PC.OpenSound ();
			if (PC.needBack)
			{
				UIPanel panel = black.GetComponent<UIPanel>();
				if(panel != null)
				{
					panel.depth = pageCount - 2;
				}
				black.SendMessage ("OpenBlack", pageCount - 2, SendMessageOptions.DontRequireReceiver);
			}

			SetShowObject();
			SetShowObject2();

			CheckPriority(_name);
		}
		else
		{
			if (NowPageName.Equals (string.Empty))
			{
				return;
			}
			
			int NowPageCount = registeredPagesDic [_name].GetComponent<PageController> ().PageCount;
			int NextPageCount = registeredPagesDic [NowPageName].GetComponent<PageController> ().PageCount;
			
			bool isNowPageBlackTexture_2 = registeredPagesDic [_name].GetComponent<PageController> ().needBack;
			bool isNextPageBlackTexture_2 = registeredPagesDic [NowPageName].GetComponent<PageController> ().needBack;
			
			registeredPagesDic [NowPageName].GetComponent<PageController> ().PageCount = NowPageCount;
			registeredPagesDic [_name].GetComponent<PageController> ().PageCount = NextPageCount;
			
			if (isNextPageBlackTexture_2) 
			{
				black.SendMessage ("OpenBlack", NowPageCount - 1, SendMessageOptions.DontRequireReceiver);
			}
			
			if (isNowPageBlackTexture_2) 
			{
				black.SendMessage ("OpenBlack", NextPageCount - 1, SendMessageOptions.DontRequireReceiver);
			}
			CheckPriority(_name);
		}
	}

	/// <summary>
	/// Unlike the other overloads, re-opening an already active page also resends Open and the new
	/// payload and replaces the close delegate after the PageCount swap.
	/// </summary>
	public void OpenPageParam<T>(string _name, T param, DelegateClose _closeDele = null)
	{
		if (!registeredPagesDic.ContainsKey (_name))
		{
			LoadAndRegisterPage(_name);
		}

		PageController pc = registeredPagesDic[_name].GetComponent<PageController>();

		bool isNowPageBlackTexture, isNextPageBlackTexture;
		string NowPageName = GetCurrentPageName ();
		if(NowPageName.Equals(string.Empty))
		{
			isNowPageBlackTexture = false;
		}
		else
		{
			isNowPageBlackTexture = registeredPagesDic[NowPageName].GetComponent<PageController>().needBack;
		}

		if (!registeredPagesDic[_name].activeInHierarchy) 
		{
			linkedPageNameList.Remove (_name);
			if (registeredPagesDic[_name].GetComponent<PageController> ().isLinkPage)
			{
				string nowPageName = GetCurrentPageName ();

				PageController nowLinkedPage = null;
				
				if (registeredPagesDic.ContainsKey (nowPageName))
				{
					nowLinkedPage = registeredPagesDic[nowPageName].GetComponent<PageController> ();
				}
				
				//Connected Page Close.
				if (nowLinkedPage != null && nowLinkedPage.isLinkPage)
				{
					linkedPageNameList.Add (nowPageName);
					HidePage (nowPageName);
				}
			}
			
			pageCount += 3;
			
			NGUITools.SetActive (registeredPagesDic[_name], true);
			
			
			registeredPagesDic[_name].SendMessage ("Open", (pageCount - 1), SendMessageOptions.DontRequireReceiver);
			registeredPagesDic[_name].SendMessage ("SetPageData", param, SendMessageOptions.DontRequireReceiver);

			PageController PC = registeredPagesDic[_name].GetComponent<PageController>();
			PC.OpenSound ();
			if (PC.needBack)
			{
				UIPanel panel = black.GetComponent<UIPanel>();
				if(panel != null)
				{
					panel.depth = pageCount - 2;
				}
				black.SendMessage ("OpenBlack", pageCount - 2, SendMessageOptions.DontRequireReceiver);
			}
			PC.SetDeleClose (_closeDele);
			SetShowObject();
			SetShowObject2();

			CheckPriority(_name);
		}
		else
		{
			if (NowPageName.Equals (string.Empty))
			{
				return;
			}

			int NowPageCount = registeredPagesDic [_name].GetComponent<PageController> ().PageCount;
			int NextPageCount = registeredPagesDic [NowPageName].GetComponent<PageController> ().PageCount;
			
			bool isNowPageBlackTexture_2 = registeredPagesDic [_name].GetComponent<PageController> ().needBack;
			bool isNextPageBlackTexture_2 = registeredPagesDic [NowPageName].GetComponent<PageController> ().needBack;
			
			registeredPagesDic [NowPageName].GetComponent<PageController> ().PageCount = NowPageCount;
			registeredPagesDic [_name].GetComponent<PageController> ().PageCount = NextPageCount;
			
			if (isNextPageBlackTexture_2) 
			{
				black.SendMessage ("OpenBlack", NowPageCount - 1, SendMessageOptions.DontRequireReceiver);
			}
			
			if (isNowPageBlackTexture_2) 
			{
				black.SendMessage ("OpenBlack", NextPageCount - 1, SendMessageOptions.DontRequireReceiver);
			}

			// Sends the current top value, pageCount - 1, even though the swap above gave this
			// page the old top's PageCount.
			registeredPagesDic[_name].SendMessage ("Open", (pageCount - 1), SendMessageOptions.DontRequireReceiver);
			registeredPagesDic[_name].SendMessage ("SetPageData", param, SendMessageOptions.DontRequireReceiver);

			pc.SetDeleClose (_closeDele);
			CheckPriority(_name);
		}
	}

	/// <summary>
	/// The general entry point: it loads the page if unknown, passes _data as SetPageData (an empty
	/// string by default) and stores _closeDele through SetDeleClose. The dim decision reads
	/// needBack from pc, which is the same component as PC.
	/// </summary>
	public void OpenPage(string _name, string _data = "", DelegateClose _closeDele = null)
	{
		if (!registeredPagesDic.ContainsKey (_name))
		{
			LoadAndRegisterPage(_name);
		}
		PageController pc = registeredPagesDic[_name].GetComponent<PageController>();
		bool isNowPageBlackTexture, isNextPageBlackTexture;
		string NowPageName = GetCurrentPageName ();
		if(NowPageName.Equals(string.Empty))
		{
			isNowPageBlackTexture = false;
		}
		else
		{
			isNowPageBlackTexture = registeredPagesDic[NowPageName].GetComponent<PageController>().needBack;
		}

		if (!registeredPagesDic[_name].activeInHierarchy) 
		{
			linkedPageNameList.Remove (_name);
			if (registeredPagesDic[_name].GetComponent<PageController> ().isLinkPage)
			{
				string nowPageName = GetCurrentPageName ();
				
				PageController nowLinkedPage = null;
				
				if (registeredPagesDic.ContainsKey (nowPageName))
				{
					nowLinkedPage = registeredPagesDic[nowPageName].GetComponent<PageController> ();
				}
				
				//Connected Page Close.
				if (nowLinkedPage != null && nowLinkedPage.isLinkPage)
				{
					linkedPageNameList.Add (nowPageName);
					HidePage (nowPageName);
				}
			}

			pageCount += 3;

			NGUITools.SetActive (registeredPagesDic[_name], true);

			registeredPagesDic[_name].SendMessage ("Open", pageCount - 1, SendMessageOptions.DontRequireReceiver);
			registeredPagesDic[_name].SendMessage ("SetPageData", _data, SendMessageOptions.DontRequireReceiver);
			
			PageController PC = registeredPagesDic[_name].GetComponent<PageController>();
			PC.OpenSound ();
			if (pc.needBack)
			{
				UIPanel panel = black.GetComponent<UIPanel>();
				if(panel != null)
				{
					panel.depth = pageCount - 2;
				}
				black.SendMessage ("OpenBlack", pageCount - 2, SendMessageOptions.DontRequireReceiver);
			}
			
			pc.SetDeleClose (_closeDele);
			SetShowObject();
			SetShowObject2();

			CheckPriority(_name);
		}
		else
		{
			if (NowPageName.Equals (string.Empty))
			{
				return;
			}

			int NowPageCount = registeredPagesDic [_name].GetComponent<PageController> ().PageCount;
			int NextPageCount = registeredPagesDic [NowPageName].GetComponent<PageController> ().PageCount;
			
			bool isNowPageBlackTexture_2 = registeredPagesDic [_name].GetComponent<PageController> ().needBack;
			bool isNextPageBlackTexture_2 = registeredPagesDic [NowPageName].GetComponent<PageController> ().needBack;
			
			registeredPagesDic [NowPageName].GetComponent<PageController> ().PageCount = NowPageCount;
			registeredPagesDic [_name].GetComponent<PageController> ().PageCount = NextPageCount;
			
			if (isNextPageBlackTexture_2) 
			{
				black.SendMessage ("OpenBlack", NowPageCount - 1, SendMessageOptions.DontRequireReceiver);
			}
			
			if (isNowPageBlackTexture_2) 
			{
				black.SendMessage ("OpenBlack", NextPageCount - 1, SendMessageOptions.DontRequireReceiver);
			}
			CheckPriority(_name);
		}
	}

	// Open Page without AllClose()
	void OpenPreviousPage(string _name)
	{

		// Restores a link page hidden earlier. It takes 3 slots and gets Open(pageCount - 1), but
		// sends no data, plays no sound, leaves the dim alone and skips priority. Removing the
		// name pops the linkedPageNameList entry that ClosePage has just read, and the name must
		// already be registered.
		if (!registeredPagesDic[_name].activeInHierarchy) 
		{
			linkedPageNameList.Remove (_name);
			if (registeredPagesDic[_name].GetComponent<PageController> ().isLinkPage)
			{
				string nowPageName = GetCurrentPageName ();
				
				PageController nowLinkedPage = null;
				
				if (registeredPagesDic.ContainsKey (nowPageName))
				{
					nowLinkedPage = registeredPagesDic[nowPageName].GetComponent<PageController> ();
				}
				
				//Connected Page Close.
				if (nowLinkedPage != null && nowLinkedPage.isLinkPage)
				{
					linkedPageNameList.Add (nowPageName);
					HidePage (nowPageName);
				}
			}
			
			pageCount += 3;
			
			NGUITools.SetActive (registeredPagesDic[_name], true);

			registeredPagesDic[_name].SendMessage ("Open", pageCount - 1, SendMessageOptions.DontRequireReceiver);


			SetShowObject();
			SetShowObject2();
		}
	}

	public void RefreshPage(string _name, string _data)
	{
		// Sends PageRefresh with the data only while the page is active.
		if(registeredPagesDic[_name].activeInHierarchy)
		{
			registeredPagesDic[_name].SendMessage ("PageRefresh", _data, SendMessageOptions.DontRequireReceiver);	
		}
	}

	/// <summary>
	/// Closes an active page and rebuilds the stack in order: deactivate the page, notify lower
	/// pages through LowPageClose, reopen the last hidden link page if this is a link page, and
	/// give back 3 slots. It then places or closes the dim for the new top, runs the close delegate
	/// and calls Close on the controller last. A page that is already closed is ignored.
	/// </summary>
	public void ClosePage(string _name)
	{
		if(registeredPagesDic[_name].activeInHierarchy)
		{
			bool isNowPageBlackTexture;
			// The top page is read before deactivation, so that its dim need can be compared with
			// the next top's.
			string NowPageName = GetCurrentPageName ();
			isNowPageBlackTexture = registeredPagesDic[NowPageName].GetComponent<PageController>().needBack;

			PageController pc = registeredPagesDic[_name].GetComponent<PageController>();

			//game over close 시에는 page가 닫히지 않도록 한다.
			if(pc.isGameOverPage)
			{
				return;
			}

			NGUITools.SetActive (registeredPagesDic[_name], false);

			//this is low page close;
			if(null != pc)
			{
				int lowPageNum = pc.PageCount;

				// Broadcasts LowPageClose, carrying the page's PageCount, to this object and its
				// children whenever that value is below pageCount. Example: closing a page at
				// PageCount 2 while pageCount is 6 broadcasts 2.
				if(lowPageNum < pageCount)
				{
					BroadcastMessage("LowPageClose", lowPageNum, SendMessageOptions.DontRequireReceiver);
				}
			}

			//this is previous page open;
			string fromName = string.Empty;
			if (linkedPageNameList.Count > 0)
			{
				fromName = linkedPageNameList.Last<string> ();
			}

			// Closing a link page reopens the most recently hidden link page. OpenPreviousPage
			// adds 3 before the 3 below are taken back. Example: link page A is open at pageCount
			// 3; opening link page B hides A (0) and then takes 3 (3); closing B reopens A (6) and
			// ends at 3.
			if(false == fromName.Equals (string.Empty))
			{
				if (registeredPagesDic [_name].GetComponent<PageController> ().isLinkPage)
				{
					OpenPreviousPage (fromName);
				}
			}


			pageCount -= 3;
			bool isNextPageBlackTexture;
			string NextPageName = GetCurrentPageName ();
			if(NextPageName.Equals(string.Empty))
			{
				isNextPageBlackTexture = false;
			}
			else
			{
				isNextPageBlackTexture = registeredPagesDic[NextPageName].GetComponent<PageController>().needBack;
			}

			BlackController bc = black.GetComponentInChildren<BlackController>();
			// Whether or not the need for a dim changed, the result depends only on the new top.
			// If the new top needs a backdrop, the panel goes to depth pageCount - 2 and OpenBlack
			// is sent; otherwise CloseBlack is sent. Both messages go through the BlackController
			// child, so nothing is sent when that child is missing.
			if (isNowPageBlackTexture ^ isNextPageBlackTexture) 
			{
				if( isNextPageBlackTexture)
				{
					UIPanel panel = black.GetComponent<UIPanel>();
					if(panel != null)
					{
						panel.depth = pageCount - 2;
					}
					if(bc != null)
					{
						bc.SendMessage ("OpenBlack", pageCount - 2, SendMessageOptions.DontRequireReceiver);
					}
				}
				else
				{
					if(bc != null)
					{
						bc.SendMessage ("CloseBlack", pageCount - 2, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			else
			{
				if( isNextPageBlackTexture)
				{
					UIPanel panel = black.GetComponent<UIPanel>();
					if(panel != null)
					{
						panel.depth = pageCount - 2;
					}
					if(bc != null)
					{
						bc.SendMessage ("OpenBlack", pageCount - 2, SendMessageOptions.DontRequireReceiver);
					}
				}
				else
				{
					if(bc != null)
					{
						bc.SendMessage ("CloseBlack", pageCount - 2, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		
			SetShowObject();
			SetShowObject2();

			PageController closePc = registeredPagesDic[_name].GetComponent<PageController>();
			// The close delegate runs after the counter and the dim are updated, so it sees the
			// page already closed and the new top in place; pc.Close follows last.
			if(closePc.closeDele != null)
			{
				closePc.closeDele();
			}

			pc.Close ();
		}
	}
	
	/// <summary>
	/// Closes a page for the link swap without going through ClosePage. It sends Close as a message
	/// before deactivating, gives back 3 slots and runs the close delegate. It leaves the dim,
	/// linkedPageNameList and the game-over guard untouched.
	/// </summary>
	private void HidePage(string _name)
	{
		
		if(registeredPagesDic[_name].activeInHierarchy)
		{
			registeredPagesDic[_name].SendMessage ("Close", SendMessageOptions.DontRequireReceiver);

			NGUITools.SetActive (registeredPagesDic[_name], false);
			
			//this is low page close;
			PageController pc = registeredPagesDic[_name].GetComponent<PageController>();
			if(null != pc)
			{
				int lowPageNum = pc.PageCount;
				
				if(lowPageNum < pageCount)
				{
					BroadcastMessage("LowPageClose", lowPageNum, SendMessageOptions.DontRequireReceiver);
				}
			}
			
			pageCount -= 3;

			SetShowObject();
			SetShowObject2();
			PageController closePc = registeredPagesDic[_name].GetComponent<PageController>();
			if(closePc.closeDele != null)
			{
				closePc.closeDele();
			}
		}
	}

	/// <summary>
	/// Clears the link stack first, so that ClosePage does not reopen hidden link pages while
	/// everything is closing. pageCount is set to 0 at the end whatever ClosePage did, including
	/// when a game-over page was left open.
	/// </summary>
	public void AllClose()
	{
		linkedPageNameList.Clear ();

			foreach(KeyValuePair<string, GameObject > page in registeredPagesDic)
			{
				ClosePage (page.Key);
			}

		SetShowObject();
		SetShowObject2();
		pageCount = 0;
	}
	
	public void AllPageSend(string func, string data)
	{
		foreach(KeyValuePair<string, GameObject > page in registeredPagesDic)
		{
			// Sends the message to every registered page, not only to the active ones.
			page.Value.SendMessage(func, data, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Lowers by 1 the PageCount of each PageController found whose count is above pageNum.
	/// FindObjectsOfType returns only active objects, so inactive pages keep their values. Example:
	/// with pageNum 5, counts 5, 8 and 11 become 5, 7 and 10.
	/// </summary>
	public void SetCurrentPage(int pageNum)
	{
		PageController[] allPage = FindObjectsOfType(typeof(PageController)) as PageController[];
		
		foreach(PageController page in allPage)
		{
			int tempPageNum = page.PageCount;
			
			if(tempPageNum > pageNum)
			{
				page.PageCount--;
			}
		}
	}


	/// <summary>
	/// Moves the named button inside quest_0 of an active Lobby_Quest page into the hundreds band
	/// chosen by count, keeping each widget's last two digits. Example: depth 305 with count 2
	/// becomes 5 and then 205. The % keeps the sign, so a negative depth stays negative.
	/// </summary>
	public void AddQuestListTakeRewardButtonDepth(string buttonname, int count)
	{
		bool check = IsActivePage("Lobby_Quest");
		
		if(check)
		{
			GameObject go = GetActivePageGameObject ("Lobby_Quest");
			if(go != null)
			{
				GameObject tempGo = Util.FindChildRecursive(go, "quest_0");
				if(tempGo != null)
				{
					GameObject sprUnderstand = Util.FindChildRecursive (tempGo, buttonname);
					if(sprUnderstand != null)
					{
						UIWidget[] uiwidgetS = sprUnderstand.transform.GetComponentsInChildren<UIWidget>();
						foreach(UIWidget uiwidget in uiwidgetS)
						{
							uiwidget.depth = uiwidget.depth % 100;
							uiwidget.depth += count * 100;
						}
					}
				}
			}
		}
	}

	public void BackQuestListTakeRewardButtonDepth(string buttonname, int count)
	{
		bool check = IsActivePage("Lobby_Quest");
		
		if(check)
		{
			GameObject go = GetActivePageGameObject ("Lobby_Quest");
			if(go != null)
			{
				GameObject tempGo = Util.FindChildRecursive(go, "quest_0");
				if(tempGo != null)
				{
					GameObject sprUnderstand = Util.FindChildRecursive (tempGo, buttonname);
					if(sprUnderstand != null)
					{
						UIWidget[] uiwidgetS = sprUnderstand.transform.GetComponentsInChildren<UIWidget>();
						foreach(UIWidget uiwidget in uiwidgetS)
						{
							// Undoes the Add method: count hundreds come off, then the depth is
							// reduced to its last two digits. Example: depth 205 with count 2
							// becomes 5.
							uiwidget.depth -= count * 100;
							uiwidget.depth = uiwidget.depth % 100;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Does nothing unless the named page is registered and active. It parents the finger under the
	/// page's first UIScrollView at a fixed local position with a 30-degree tilt, lifts the named
	/// button's widgets into the count hundreds band as the quest helper does, then shows the
	/// finger. If the page has no scroll view, the finger keeps its parent and transform but is
	/// still activated.
	/// </summary>
	public void AddDepthForTutorial(string pageName, string buttonName, int count, GameObject finger)
	{
		GameObject go = GetActivePageGameObject (pageName);
		if(go != null)
		{
			UIScrollView sv = go.GetComponentInChildren<UIScrollView>();
			if(sv != null)
			{
				finger.transform.parent = sv.gameObject.transform;
				finger.transform.localPosition = new Vector3(320f, 115f,0);
				finger.transform.localScale = Vector3.one;
				finger.transform.localRotation = Quaternion.Euler(0f, 0f, 30f);
				// The finger is kept inactive until the depths below have been changed.
				finger.SetActive(false);
			}


			GameObject sprUnderstand = Util.FindChildRecursive (go, buttonName);
			if(sprUnderstand != null)
			{
				UIWidget[] uiwidgetS = sprUnderstand.transform.GetComponentsInChildren<UIWidget>();
				foreach(UIWidget uiwidget in uiwidgetS)
				{
					uiwidget.depth = uiwidget.depth % 100;
					uiwidget.depth += count * 100;
				}
			}
			finger.SetActive(true);
		}

	}

	public void SetDecoLittleInfoPos(Vector3 pos)
	{
		// This helper and the two after it each forward a message to a fixed page only while that
		// page is active; the name must be registered, or the indexer throws.
		if(registeredPagesDic["Lobby_Deco_LittleInfo"].activeInHierarchy)
		{
			registeredPagesDic["Lobby_Deco_LittleInfo"].SendMessage ("SetPagePos", pos, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void RefreshPetPageShowEffect()
	{
		if(registeredPagesDic["Lobby_Pet"].activeInHierarchy)
		{
			registeredPagesDic["Lobby_Pet"].SendMessage ("ShowParticleEffect", true, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void ShowAdventurePage(int epi, int stage)
	{
		if(registeredPagesDic["Lobby_Adventure"].activeInHierarchy)
		{
			registeredPagesDic["Lobby_Adventure"].SendMessage ("ShowEpisode", epi, SendMessageOptions.DontRequireReceiver);
			registeredPagesDic["Lobby_Adventure"].SendMessage ("ShowStage", stage, SendMessageOptions.DontRequireReceiver);
		}
	}
	/// <summary>
	/// Loads the prefab at registeredFolderName + _name, places it as Awake does and registers it
	/// under _name, which also becomes its GameObject name. Callers check the dictionary first,
	/// because Add throws on a name that is already registered.
	/// </summary>
	private void LoadAndRegisterPage(string _name)
	{
		GameObject pageGameObject = Instantiate( Resources.Load(registeredFolderName + _name)) as GameObject;
		PageController page = pageGameObject.GetComponent<PageController>();
		if(page.anchor_bottom == false)
		{
			pageGameObject.transform.parent = pageHolder_center;	
		}
		else
		{
			pageGameObject.transform.parent = pageHolder_bottom;
		}
		pageGameObject.transform.localPosition = Vector3.zero + page.offsetPos;
		pageGameObject.transform.localScale = Vector3.one;
		pageGameObject.transform.localRotation = Quaternion.identity;
		pageGameObject.name = _name;
		pageGameObject.AddComponent<UIPanel>(); 			
		registeredPagesDic.Add(_name, pageGameObject);
		pageGameObject.SetActive (false);
	}
}
