/*
 * Drives a lobby ad-reward button: a countdown until the next free-gem ad, sprite visibility for
 * free chests, and the ad flow behind a click. SetTimer converts the server's remaining seconds
 * into an absolute end_time on the game clock and starts ProcessTimer_Slider by name, so it can be
 * stopped and restarted, as OnEnable does. A click opens the ad prompt; a yes shows the ad, and a
 * completed ad asks the server for the reward, whose reply arrives through
 * Handle_Response_ViewAd_Take.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DLL_Common.UserAssets;
using DLL_Common.Protocol.Lobby;

public class Timer_Slider : MonoBehaviour
{
    UIButton btAD;
    UIProgressBar progress;
    GameObject goCondition;

    /// <summary>
    /// Absolute GametimeSinceStartup value at which the countdown ends.
    /// </summary>
    double end_time;
    public int remain;

    double past_time; // 꺼졌다가 켜졌을 때 계산된 시간(경과)
    public int remain_count; // 남은 보상 횟수
    long max_time;
    public ViewAdType ad_type;

    void Awake()
    {
        // Init clears this button's click list before adding its own handler, so calling Init
        // replaces this one when both use the same button.
        EventDelegate openAD = new EventDelegate(this, "OnClick_FreeGemAD");
        GetComponent<UIButton>().onClick.Add(openAD);
    }

    /// <summary>
    /// Coroutines stop when the object is disabled, so the FreeGem countdown restarts from stored
    /// values on re-enable.
    /// </summary>
    void OnEnable()
    {
        if (ad_type == ViewAdType.FreeGem)
        {
            StopCoroutine("ProcessTimer_Slider");
            StartCoroutine("ProcessTimer_Slider", (int)(end_time - GameManager.GametimeSinceStartup));
        }
    }

    public void Init(string _buttonName, string _funcName, string _progressName, string _goConditionName)
    {
        // 버튼 세팅
        if (string.IsNullOrEmpty(_buttonName))
            btAD = GetComponent<UIButton>();
        else
            btAD = Util.FindChildRecursive(gameObject, _buttonName).GetComponent<UIButton>();

        // EventDelegate finds the handler by method name on this component, so _funcName must name
        // a method here such as OnClick_FreeChest.
        EventDelegate onclick = new EventDelegate(this, _funcName);

        btAD.onClick.Clear();
        btAD.onClick.Add(onclick);

        // 프로그레스바
        if (string.IsNullOrEmpty(_progressName))
            progress = GetComponent<UIProgressBar>();
        else
            progress = Util.FindChildRecursive(gameObject, _progressName).GetComponent<UIProgressBar>();

        // 조건
        if (string.IsNullOrEmpty(_goConditionName))
            goCondition = null;
        else
            goCondition = Util.FindChildRecursive(gameObject, _goConditionName);
    }

    public void SetTimer(ViewAdType _type, int _remain_cnt, long _remain_sec, long _max, float _start)
    {
        ad_type = _type;
        remain_count = _remain_cnt;
        max_time = _max;
        // _start is rounded up before subtracting, giving whole seconds elapsed since _start.
        past_time = GameManager.GametimeSinceStartup - Mathf.CeilToInt(_start);

        if (_type == ViewAdType.FreeGem) // Free Jam 타이머
        {
            LobbyGUIManager.Instance.anim_lobby.Play("lobby_free_jam_open_cooldown", 5);
            // Example: _start 100.2 rounds to 101; at game time 130 past_time is 29, so with
            // _remain_sec 300 the countdown gets 271 seconds and ends at 401.
            end_time = GameManager.GametimeSinceStartup + (int)(_remain_sec - past_time);

            StopCoroutine("ProcessTimer_Slider");
            StartCoroutine("ProcessTimer_Slider", (int)(_remain_sec - past_time));
        }

        // For free chests the slider sprites hide once no rewards remain and show otherwise; no
        // countdown starts for this type.
        if (_type == ViewAdType.OpenChestFree)
        {
            if (_remain_cnt < 1)
            {
                Util.FindChildRecursive(gameObject, "Foreground").GetComponent<UISprite>().enabled = false;
                Util.FindChildRecursive(gameObject, "Background").GetComponent<UISprite>().enabled = false;
            }
            else
            {
                Util.FindChildRecursive(gameObject, "Foreground").GetComponent<UISprite>().enabled = true;
                Util.FindChildRecursive(gameObject, "Background").GetComponent<UISprite>().enabled = true;
            }
        }
    }

    IEnumerator ProcessTimer_Slider(int _time)
    {
        if (goCondition != null)
            goCondition.SetActive(false);

        UILabel lbTime = Util.FindChildRecursive(this.gameObject, "Label_time").GetComponent<UILabel>();
        // Recomputed from the passed seconds, giving the same value SetTimer or OnEnable derived.
        end_time = GameManager.GametimeSinceStartup + _time;

        // A countdown whose end has already passed still runs the loop once and then ends.
        remain = (int)end_time;
        while (remain > 0)
        {
            remain = (int)(end_time - GameManager.GametimeSinceStartup);
            lbTime.text = Util.GetStringTimerUnit(remain);
            yield return Util.GetWaitForSeconds(1.0f);
        }

        // At zero the open-able animation plays, the bar fills and the condition object shows
        // again.
        LobbyGUIManager.Instance.anim_lobby.Play("lobby_free_jam_open_able", 5);
        progress.value = 1.0f;

        if (goCondition != null)
            goCondition.SetActive(true);

        yield return null;
    }

    void OnClick_FreeGemAD()
    {
        if (!MonoSingleton<WebSocketManager>.instance.IsNetWorkStateCheck())
            return;

        DeleGenericOneParam<bool> del = new DeleGenericOneParam<bool>(OnClickADYesNo);
        PageManager.Instance.OpenPageParamDele("Popup_Show_AD", ad_type, del);
        // The popup is told whether the countdown has finished; DontRequireReceiver avoids an
        // error if nothing handles SetButtonAD.
        PageManager.Instance.GetPageGameObject("Popup_Show_AD").SendMessage("SetButtonAD", remain <= 0, SendMessageOptions.DontRequireReceiver);
    }

    void OnClick_FreeChest()
    {
        if (!MonoSingleton<WebSocketManager>.instance.IsNetWorkStateCheck())
            return;
        
        // While the lobby's free-chest time is positive the click is gated by remaining count and
        // countdown, both failures showing the same rt 35 popup; otherwise the reward is claimed
        // directly.
        if (LobbyGUIManager.Instance.Get_FreeChestTime() > 0)
        {
            // 무료 잼 보상 입수를 지정 횟수 만큼 했을 경우.   
            if (remain_count < 1)
            {
                CommonErrorResponse errorAGain = new CommonErrorResponse();
                errorAGain.reqn = 0;
                errorAGain.emsg = null;
                errorAGain.rt = 35;
                PageManager.Instance.OpenPageParam("Popup_Common0", errorAGain);
                return;
            }

            if (remain > 0)
            {
                CommonErrorResponse errorAGain = new CommonErrorResponse();
                errorAGain.reqn = 0;
                errorAGain.emsg = null;
                errorAGain.rt = 35;
                PageManager.Instance.OpenPageParam("Popup_Common0", errorAGain);
            }
            else
            {
                DeleGenericOneParam<bool> del = new DeleGenericOneParam<bool>(OnClickADYesNo); // AD 여부 확인
                PageManager.Instance.OpenPageParamDele("Popup_Show_AD", ad_type, del);
                PageManager.Instance.GetPageGameObject("Popup_Show_AD").SendMessage("SetButtonAD", remain <= 0, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            LobbyGUIManager.Instance.OnClickReward_FreeChest();
        }
    }

    void OnClickADYesNo(bool _value)
    {
        // Only a yes goes on: a loading page covers the screen while ADManager shows the ad and
        // reports to OnCompleteAD.
        if (_value) // yes
        {
            PageManager.Instance.OpenPage("Loading_AD", string.Empty);
            MonoSingleton<ADManager>.instance.Show(OnCompleteAD, true);
        }
    }

    void OnCompleteAD(bool _value)
    {
        // The loading page closes either way; a completed ad requests this ad type's reward from
        // the server, a failed one shows a caption popup with one button.
        PageManager.Instance.ClosePage("Loading_AD");

        if (_value)
        {
            WebSocketStateLobby.Instance.Request_ViewAd_Take(ad_type);
        }
        else
        {
            PageManager.Instance.OpenPage("Popup_Common0", Util.GetCaption("caption_all_303"));
            PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("common_popup_btn01"));
        }
    }

    public void Handle_Response_ViewAd_Take(ViewAdType _type)
    {
        // Only FreeGem rewards are shown here; other ad types are ignored.
        if (_type == ViewAdType.FreeGem)
        {
            LobbyGUIManager.Instance.GetGemPlay(transform, 1);
            LobbyGUIManager.Instance.GetGem(ConfigData.theViewAdTable.dic_viewAd[ViewAdType.FreeGem].reward_v1);
        }
    }
}
