/*
 * Steps through a three-page intro on the title screen and then starts matchmaking. StartTutorial
 * runs once, wiring the button and caching the animator; ProcessNext moves the state from none
 * through intro1 to intro3 and then matching, each step first resetting every page via
 * SetAllPageOff. Clicks advance only while the animator rests in the appear-idle state.
 */
using UnityEngine;

public class TitleController : MonoBehaviour
{
    enum TitleTutoState
    {
        none,
        intro1,
        intro2,
        intro3,
        matching,
    }

    TitleTutoState state;
    bool isRunning;

    Animator anim;

    int idle;
    int appear;
    int appear_idle;

    public void StartTutorial()
    {
        // isRunning stops a second call from adding another click handler and restarting the
        // intro.
        if (isRunning)
            return;

        isRunning = true;

        // Full-path hashes, compared with the animator's current state in OnClickNext.
        idle = Animator.StringToHash("Base Layer.intro_btn_idle");
        appear = Animator.StringToHash("Base Layer.intro_btn_appear");
        appear_idle = Animator.StringToHash("Base Layer.intro_btn_appear_idle");

        UIButton bt = Util.FindChildRecursive(this.gameObject, "Button").GetComponent<UIButton>();
        EventDelegate del = new EventDelegate(this, "OnClickNext");
        bt.onClick.Add(del);

        // Passing true includes inactive children, so the animator is found even when its object
        // starts hidden.
        anim = GetComponentInChildren<Animator>(true);

        ProcessNext();
    }

    void OnClickNext()
    {
        // A click during the appear animation is ignored, so a page cannot be skipped before it
        // has fully appeared.
        if (anim.GetCurrentAnimatorStateInfo(0).fullPathHash == appear_idle)
        {
            ProcessNext();
        }
    }

    void ProcessNext()
    {
        switch(state)
        {
            case TitleTutoState.none: SetIntro1(); break;
            case TitleTutoState.intro1: SetIntro2(); break;
            case TitleTutoState.intro2: SetIntro3(); break;
            case TitleTutoState.intro3: SetMatching(); break;
            // matching is the final state; further advances do nothing.
            case TitleTutoState.matching: break;
            default: break;
        }
    }

    /// <summary>
    /// Child 2 holds the intro pages at its children 1 to 3, and child 1 is the matching view.
    /// </summary>
    void SetAllPageOff()
    {
        anim.Play("intro_btn_idle", 0, 0f);

        anim.transform.GetChild(0).gameObject.SetActive(false);
        anim.transform.GetChild(1).gameObject.SetActive(false);
        anim.transform.GetChild(2).gameObject.SetActive(false);
        anim.transform.GetChild(2).GetChild(1).gameObject.SetActive(false);
        anim.transform.GetChild(2).GetChild(2).gameObject.SetActive(false);
        anim.transform.GetChild(2).GetChild(3).gameObject.SetActive(false);
    }

    void SetIntro1()
    {
        SetAllPageOff();

        anim.Play("intro_btn_appear", 0, 0f);
        anim.transform.GetChild(2).gameObject.SetActive(true);
        anim.transform.GetChild(2).GetChild(1).gameObject.SetActive(true);

        state = TitleTutoState.intro1;
    }

    void SetIntro2()
    {
        SetAllPageOff();

        anim.Play("intro_btn_appear", 0, 0f);
        anim.transform.GetChild(2).gameObject.SetActive(true);
        anim.transform.GetChild(2).GetChild(2).gameObject.SetActive(true);

        state = TitleTutoState.intro2;
    }

    void SetIntro3()
    {
        SetAllPageOff();

        anim.Play("intro_btn_appear", 0, 0f);
        anim.transform.GetChild(2).gameObject.SetActive(true);
        anim.transform.GetChild(2).GetChild(3).gameObject.SetActive(true);

        state = TitleTutoState.intro3;
    }

    void SetMatching()
    {
        SetAllPageOff();

        anim.transform.GetChild(1).gameObject.SetActive(true);

        state = TitleTutoState.matching;

        // The request to find a game is made once, since the state never advances past matching.
        WebSocketStateOpen.Instance.AskFindGame();
    }
}
