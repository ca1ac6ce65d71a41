/*
 * Builds a tutorial overlay from a prefab, with a finger pointer, a skip button and an end popup.
 * It highlights one UI object at a time by giving it a UIPanel at depth 1001 on the "Tutorial"
 * layer and placing the finger over it. Each SetTutorialOn variant first calls SetTutorialOff,
 * which restores the previous focus from the shared focus and before_depth fields and hides the
 * overlay. Process_PlayDeckTutorial runs a three-step lobby deck tutorial, waiting at each step
 * until a finger tap through OnClickFinger clears the wait flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using DLL_DataTables.Tutorial;
using DLL_Common.Protocol.GameRoom;
using DLL_Common.Protocol.Lobby;


public class Tutorial_Controller : MonoBehaviour
{
    public int tutoStep = 0;
    public GameObject goTutorial = null;
    /// <summary>
    /// Transform of the overlay's "Finger" child, moved over each highlighted object; goFingerModel
    /// is the same object, shown or hidden per call.
    /// </summary>
    Transform trFinger = null;
    GameObject goFingerModel;
    /// <summary>
    /// The object currently lifted above the overlay, or null when none; SetTutorialOff restores it
    /// and then clears it.
    /// </summary>
    GameObject focus = null;
    PageController_Ingame_Tutorial_End tutorial_end;
    /// <summary>
    /// Panel depth the focus had before highlighting; 0 marks a panel this class added, which
    /// SetTutorialOff destroys instead of restoring.
    /// </summary>
    public int before_depth = 0;
    public bool isIPhoneX = false;
    /// <summary>
    /// Compared in PlayDeckTutorial with the camera aspect multiplied by 1,000,000 and rounded.
    /// </summary>
    const int resolution = 461823;
    /// <summary>
    /// Extra highlighted objects; SetTutorialOff_Add removes their panels, resets their layers and
    /// empties the list.
    /// </summary>
    List<GameObject> lsFocusAdd = new List<GameObject>();

    void Awake()
    {
        goTutorial = Instantiate(Resources.Load("Tutorial/Tutorial_Finger")) as GameObject;
        trFinger = Util.FindChildRecursive(goTutorial, "Finger").transform;
        goFingerModel = trFinger.gameObject;

        // In the lobby the finger itself is the button: tapping it runs OnClickFinger, which
        // releases the deck tutorial's waits.
        if (SceneManager.GetActiveScene().buildIndex == (int)ConfigData.SCENE_TYPE.LOBBY)
        {
            Util.AttachTransform(goTutorial, LobbyGUIManager.Instance.transform);
            trFinger.GetComponent<BoxCollider>().enabled = true;
            EventDelegate ed = new EventDelegate(this, "OnClickFinger");
            trFinger.GetComponent<UIButton>().onClick.Add(ed);

            Util.FindChildRecursive(goTutorial, "Skip").SetActive(false);
        }
        else
        {
            // In game the finger ignores taps and the Skip child's first child opens the end popup
            // instead.
            Util.AttachTransform(goTutorial, GameGUIManager.Instance.transform);
            trFinger.GetComponent<BoxCollider>().enabled = false;
            Util.FindChildRecursive(goTutorial, "Skip").SetActive(true);
            EventDelegate ed = new EventDelegate(this, "OnClickSkip");
            Util.FindChildRecursive(goTutorial, "Skip").transform.GetChild(0).GetComponent<UIButton>().onClick.Add(ed);
        }


        tutorial_end = Util.FindChildRecursive(goTutorial, "Popup_Tutorial_End").GetComponent<PageController_Ingame_Tutorial_End>();
        // Closes the end popup so it starts hidden.
        tutorial_end.OnClickClose();

        goTutorial.SetActive(false);

        // The root stays inactive, but its first three children are switched on so they appear
        // once the root is shown; PlayDeckTutorial later hides the third.
        goTutorial.transform.GetChild(0).gameObject.SetActive(true);
        goTutorial.transform.GetChild(1).gameObject.SetActive(true);
        goTutorial.transform.GetChild(2).gameObject.SetActive(true);

        lsFocusAdd.Clear();
    }

    public void SetTutorialStep(int _step)
    {
        tutoStep = _step;
    }

    /// <summary>
    /// Shows nothing for a missing row or a "-" dialogue; otherwise the dialogue key is resolved
    /// through Util.GetCaption before display.
    /// </summary>
    void SetBubbleTalk(TutorialPopUp _popup_desc)
    {
        if (_popup_desc == null)
			return;
		if (_popup_desc.lily_dialogue.Equals("-")) 
			return;
		
		GameGUIManager.Instance.ShowBubbleTalk (Util.GetCaption (_popup_desc.lily_dialogue), null, false);
    }

    public void SetTutorialOn(TutoStepDesc _tuto, GameObject _go, Transform _parent = null)
    {
        // The overlay is moved to the Tutorial layer only the first time, so later calls skip the
        // recursive walk.
        if (goTutorial.layer != LayerMask.NameToLayer("Tutorial"))
            Util.ChangeLayersRecursively(goTutorial.transform, "Tutorial");

        // Must run before before_depth is overwritten, otherwise the previous focus's own depth
        // would be lost and never restored.
        SetTutorialOff();

        UIPanel up = _go.GetComponent<UIPanel>();
        if (null != _go.GetComponent<UIPanel>())
        {
            before_depth = up.depth;
        }
        else
        {
            up = _go.AddComponent<UIPanel>();
            before_depth = 0;
        }

        up.depth = 1001;
        up.sortingOrder = 1001;

        Util.ChangeLayersRecursively(_go.transform, "Tutorial");

        // Turning the object off and on again re-runs its enable handling so the new panel and
        // layer take effect.
        _go.SetActive(false);
        _go.SetActive(true);

        // The finger is placed at _go's position expressed in the local space of _parent, or of
        // this transform when none is given.
        if (null == _parent)
            trFinger.localPosition = Util.GetPosGoalLocal(_go.transform, this.transform);
        else
            trFinger.localPosition = Util.GetPosGoalLocal(_go.transform, _parent);

        goTutorial.SetActive(true);

        focus = _go;

        // A null step highlights without a bubble, as the deck tutorial does.
        if (_tuto == null) return;

		// The popup row must match tuto_step, instep and popup_step; when no row matches, Find
		// returns null and SetBubbleTalk shows nothing.
		TutorialPopUp popup_desc =  ConfigData.theTutoTable.popup_list.Find (p => p.tuto_step == _tuto.tuto_step && p.instep == _tuto.instep && p.popup_step == _tuto.popup_step);
		SetBubbleTalk (popup_desc);
    }

    /// <summary>
    /// Chooses the target from the popup row: "Roll" points at the roll button's background sprite,
    /// "Skill" at the third character button, "HP" at the player's HP object with the finger
    /// hidden, and "NONE" shows the overlay alone. The checks are separate ifs, so a row that
    /// matches both a focus_gameobject case and a focus_desc case runs both setups, and the later
    /// one wins.
    /// </summary>
    public void SetTutorialOn_Target(TutoStepDesc _tuto)
    {
        if (_tuto == null) return;
		TutorialPopUp popup_desc =  ConfigData.theTutoTable.popup_list.Find (p => p.tuto_step == _tuto.tuto_step && p.instep == _tuto.instep && p.popup_step == _tuto.popup_step);

        if (popup_desc.focus_gameobject == "Roll")
        {
            SetTutorialOn_Object(_tuto,
                                GameGUIManager.Instance.roll.btRoll.gameObject,
                                Util.FindChildRecursive(GameGUIManager.Instance.roll.btRoll.gameObject, "Sprite_Roll_Bg"));
        }

        if (popup_desc.focus_gameobject == "Skill")
        {
            // The finger is raised by half the character sprite's height; for example, a height of
            // 200 gives an offset of 100 units up.
            float fOffSet = Util.FindChildRecursive(GameGUIManager.Instance.buttonManager.bcs[2].gameObject, "Sprite_Character").GetComponent<UISprite>().height / 2f;
            SetTutorialOn_Vector(_tuto,
                                GameGUIManager.Instance.buttonManager.bcs[2].gameObject,
                                new Vector3(0, fOffSet, 0));
        }

        if (popup_desc.focus_desc == "HP")
        {
            SetTutorialOn_Object(_tuto,
                    GameGUIManager.Instance.GetGameObjectMyHP(),
                    GameGUIManager.Instance.GetGameObjectMyHP(),
                    null,
                    true);
        }

        if (popup_desc.focus_desc == "NONE")
        {
            SetTutorialOn_Object(null,
                                null,
                                null,
                                null,
                                true);
        }
    }

    /// <summary>
    /// Like SetTutorialOn, but the finger points at _target, which may be a child of _go, and the
    /// finger can be hidden.
    /// </summary>
    public void SetTutorialOn_Object(TutoStepDesc _tuto, GameObject _go, GameObject _target, Transform _parent = null, bool _hideFinger = false)
    {
        if (goTutorial.layer != LayerMask.NameToLayer("Tutorial"))
            Util.ChangeLayersRecursively(goTutorial.transform, "Tutorial");

        if (_hideFinger)
            goFingerModel.SetActive(false);
        else
            goFingerModel.SetActive(true);

        SetTutorialOff();

        // With a null _go no focus is stored, so only the overlay and bubble appear and the next
        // SetTutorialOff has no object to restore.
        if (_go != null)
        {
            UIPanel up = _go.GetComponent<UIPanel>();
            if (null != _go.GetComponent<UIPanel>())
            {
                before_depth = up.depth;
            }
            else
            {
                up = _go.AddComponent<UIPanel>();
                before_depth = 0;
            }

            up.depth = 1001;
            up.sortingOrder = 1001;

            Util.ChangeLayersRecursively(_go.transform, "Tutorial");

            _go.SetActive(false);
            _go.SetActive(true);

            if (null == _parent)
                trFinger.localPosition = Util.GetPosGoalLocal(_target.transform, this.transform);
            else
                trFinger.localPosition = Util.GetPosGoalLocal(_target.transform, _parent);

            focus = _go;
        }


        goTutorial.SetActive(true);

        if (_tuto == null) return;

        TutorialPopUp popup_desc = ConfigData.theTutoTable.popup_list.Find(p => p.tuto_step == _tuto.tuto_step && p.instep == _tuto.instep && p.popup_step == _tuto.popup_step);

        SetBubbleTalk(popup_desc);
    }

    /// <summary>
    /// Positions through GetPosGoalLocal_BeforeGoal plus _offSet and always shows the finger.
    /// </summary>
    void SetTutorialOn_Vector(TutoStepDesc _tuto, GameObject _go, Vector3 _offSet, Transform _parent = null)
    {
        if (goTutorial.layer != LayerMask.NameToLayer("Tutorial"))
            Util.ChangeLayersRecursively(goTutorial.transform, "Tutorial");

        goFingerModel.SetActive(true);
        SetTutorialOff();

        UIPanel up = _go.GetComponent<UIPanel>();
        if (null != _go.GetComponent<UIPanel>())
        {
            before_depth = up.depth;
        }
        else
        {
            up = _go.AddComponent<UIPanel>();
            before_depth = 0;
        }

        up.depth = 1001;
        up.sortingOrder = 1001;

        Util.ChangeLayersRecursively(_go.transform, "Tutorial");

        _go.SetActive(false);
        _go.SetActive(true);

        if (null == _parent)
            trFinger.localPosition = Util.GetPosGoalLocal_BeforeGoal(_go.transform, this.transform) + _offSet;
        else
            trFinger.localPosition = Util.GetPosGoalLocal_BeforeGoal(_go.transform, _parent) + _offSet;

        goTutorial.SetActive(true);

        focus = _go;

        if (_tuto == null) return;

        TutorialPopUp popup_desc = ConfigData.theTutoTable.popup_list.Find(p => p.tuto_step == _tuto.tuto_step && p.instep == _tuto.instep && p.popup_step == _tuto.popup_step);
        SetBubbleTalk(popup_desc);
    }

    /// <summary>
    /// Highlights a further object without clearing the current focus; it always adds a new panel
    /// and records no earlier depth.
    /// </summary>
    public void SetTutorialOn_Add(GameObject _go)
    {
        UIPanel up = _go.AddComponent<UIPanel>();

        up.depth = 1001;
        up.sortingOrder = 1001;

        Util.ChangeLayersRecursively(_go.transform, "Tutorial");

        _go.SetActive(false);
        _go.SetActive(true);
    }

    /// <summary>
    /// Same highlighting as SetTutorialOn, but a coroutine keeps the finger on _go every frame
    /// instead of placing it once.
    /// </summary>
    public void SetTutorialOn_Follow(GameObject _go, Transform _parent)
    {
        if (goTutorial.layer != LayerMask.NameToLayer("Tutorial"))
            Util.ChangeLayersRecursively(goTutorial.transform, "Tutorial");

        SetTutorialOff();

        UIPanel up = _go.GetComponent<UIPanel>();
        if (null != _go.GetComponent<UIPanel>())
        {
            before_depth = up.depth;
        }
        else
        {
            up = _go.AddComponent<UIPanel>();
            before_depth = 0;
        }

        up.depth = 1001;
        up.sortingOrder = 1001;

        Util.ChangeLayersRecursively(_go.transform, "Tutorial");

        _go.SetActive(false);
        _go.SetActive(true);

        StartCoroutine(Follow(_go.transform, _parent));

        goTutorial.SetActive(true);

        focus = _go;
    }

    bool follow_switch = false;

    /// <summary>
    /// Loops once per frame while follow_switch is true; SetTutorialOff does not clear it, so only
    /// Process_PlayDeckTutorial or SetStop ends it.
    /// </summary>
    IEnumerator Follow(Transform tr, Transform _parent)
    {
        follow_switch = true;
        while (follow_switch)
        {
            trFinger.localPosition = Util.GetPosGoalLocal(tr, _parent);
            yield return null;
        }
    }

    void SetTutorialOff_Add()
    {
        foreach (GameObject go in lsFocusAdd)
        {
            UIPanel up = go.GetComponent<UIPanel>();
            if (null != up)
            {
                Destroy(up);

                Util.ChangeLayersRecursively(go.transform, "UI");
                go.SetActive(false);
                go.SetActive(true);
            }
        }

        lsFocusAdd.Clear();
    }

    /// <summary>
    /// Always hides the overlay and clears the extra objects, even when nothing is focused.
    /// </summary>
    public void SetTutorialOff()
    {
        SetTutorialOff_Add();

        goTutorial.SetActive(false);

        if (null == focus)
            return;

        UIPanel up = focus.GetComponent<UIPanel>();

        if (null != up)
        {
            // A depth below 1 means the panel was added here (or sat at depth 0), so it is removed
            // rather than reset.
            if (before_depth < 1)
            {
                Destroy(up);
            }
            else
            {
                up.depth = before_depth;
                up.sortingOrder = before_depth;
            }
        }

        Util.ChangeLayersRecursively(focus.transform, "UI");
        focus.SetActive(false);
        focus.SetActive(true);

        focus = null;

        before_depth = 0;

        tutorial_end.OnClickClose();

        // The bubble exists only in the game scene, so it is hidden only there.
        if (SceneManager.GetActiveScene().buildIndex == (int)ConfigData.SCENE_TYPE.GAME)
            GameGUIManager.Instance.HideBubbleTalk();
    }

    /// <summary>
    /// Polled by the deck tutorial's loops; set true before each wait and cleared by a finger tap.
    /// </summary>
    bool wait = false;

    void OnClickFinger()
    {
        wait = false;
        SoundManager.Instance.PlayEffect_ID("EF_53", false, false);
    }

    #region Skip

    void OnClickSkip()
    {
        tutorial_end.OpenPage();
    }

    #endregion

    public bool deckTutorial = false;
    public void PlayDeckTutorial()
    {
        // When the rounded aspect times 1,000,000 equals the constant, the overlay is scaled to
        // 0.82 and Panel_Finger is moved up 30 units.
        if (Mathf.RoundToInt(UICamera.mainCamera.aspect * 1000000) == resolution)
        {
            isIPhoneX = true;
            goTutorial.transform.localScale = Vector3.one * 0.82f;
            Util.FindChildRecursive(goTutorial, "Panel_Finger").transform.localPosition = new Vector3(0, 30, 0);
        }

        deckTutorial = true;
        goTutorial.transform.GetChild(2).gameObject.SetActive(false);

        // Started by name; SetStop stops it together with the other coroutines.
        StartCoroutine("Process_PlayDeckTutorial");
    }

    IEnumerator Process_PlayDeckTutorial()
    {
        GameObject goTuto = null;

        // Uses the first S-grade card in the crew grid and its third child; with no such card the
        // tutorial ends before anything is shown.
        foreach(Transform card in LobbyGUIManager.Instance.deck.gridCrew.GetChildList())
        {
            if(card.GetComponent<CardController>().grade == (int)DLL_DataTables.Crew.GRADE.S)
            {
                goTuto = card.GetChild(2).gameObject;
                break;
            }
        }

        if (goTuto == null)
            yield break;

        // Keeps closing any open page every frame while the tutorial runs.
        StartCoroutine("Process_CheckPage");

        LobbyGUIManager.Instance.deck.SetTutorial(true);
        Transform trRoot = LobbyGUIManager.Instance.deck.transform;

        LobbyGUIManager.Instance.DeckTutoPage();
        LobbyGUIManager.Instance.deck.MoveCrew();

        // The collider is off while highlighted so only the finger tap advances; afterwards it is
        // re-enabled and the first click handler is run directly.
        goTuto.GetComponent<BoxCollider>().enabled = false;
        SetTutorialOn_Follow(goTuto, trRoot);

        wait = true;
        while (wait)
        {
            yield return null;
        }

        follow_switch = false;
        goTuto.GetComponent<BoxCollider>().enabled = true;
        goTuto.GetComponent<UIButton>().onClick[0].Execute();

        // Waits until the card's goFocus is set by the click before looking for its use button.
        while (null == goTuto.transform.parent.GetComponent<CardController>().goFocus)
        {
            yield return null;
        }

        goTuto = Util.FindChildRecursive(goTuto.transform.parent, "Button_Use").gameObject;

        goTuto.GetComponent<BoxCollider>().enabled = false;
        SetTutorialOn(null, goTuto, trRoot);

        wait = true;
        while (wait)
        {
            yield return null;
        }
        goTuto.GetComponent<BoxCollider>().enabled = true;
        goTuto.GetComponent<UIButton>().onClick[0].Execute();


        // Third crew slot; the click handlers used are on its second child.
        goTuto = LobbyGUIManager.Instance.deck.slots_crew[2];

        goTuto.transform.GetChild(1).GetComponent<BoxCollider>().enabled = false;
        SetTutorialOn(null, goTuto, trRoot);

        wait = true;
        while (wait)
        {
            yield return null;
        }

        goTuto.transform.GetChild(1).GetComponent<BoxCollider>().enabled = true;
        // Deck tutorial mode is switched off before the slot's click runs.
        LobbyGUIManager.Instance.deck.SetTutorial(false);
        goTuto.transform.GetChild(1).GetComponent<UIButton>().onClick[0].Execute();

        SetTutorialOff();

        StopCoroutine("Process_CheckPage");

        // Reports completion to the lobby server with step 4.
        WebSocketStateLobby.Instance.Request_Complete_LB_Tutorial(4);

        deckTutorial = false;
        yield return null;
    }

    /// <summary>
    /// Never ends by itself; stopped by name at the end of the deck tutorial or by SetStop.
    /// </summary>
    IEnumerator Process_CheckPage()
    {
        while (true)
        {
            if (PageManager.Instance.pageCount > 0)
                PageManager.Instance.AllClose();

            yield return null;
        }
    }

    /// <summary>
    /// Stops Follow, the deck tutorial and the page check alike, leaving flags such as deckTutorial
    /// and follow_switch as they were.
    /// </summary>
    public void SetStop()
    {
        StopAllCoroutines();
    }
}
