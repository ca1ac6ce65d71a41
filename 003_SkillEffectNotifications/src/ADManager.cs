/*
 * Initializes the Unity Ads platform once on mobile devices and shows rewarded videos, reporting
 * each outcome through a caller-supplied callback. Init registers the show-result handler, starts
 * the SDK for the current OS, arms a 15-second timeout and then reports Unity Ads as initialized,
 * which completes setup and fires the finish callback. Show must follow a completed Init; it
 * stores the bool callback, and ShowAD either starts the video under a 5-second timeout or reports
 * false at once. Video results and show timeouts both end in OnShowComplete. In the editor or off
 * mobile, both public calls invoke their callbacks at once without touching the SDK.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using System.Collections;

public class ADManager : MonoSingleton<ADManager>
{
    /// <summary>
    /// Invalid at zero is not counted as a platform: Init subtracts one from the number of enum
    /// names.
    /// </summary>
    public enum ADType
    {
        Invalid = 0,
        UnityAds,
    }

    /// <summary>
    /// Tells LoopTimeOut which time limit and which expiry path apply.
    /// </summary>
    public enum FuncType
    {
        Init = 0,
        Show,
    }

    #region Variables
    ADType currentType;
    FuncType currentFuncType;

    /// <summary>
    /// Number of platforms expected to report through OnInit; with the current enum this is 2 names
    /// minus 1 = 1.
    /// </summary>
    int totalAdPlatformCount = 0;
    /// <summary>
    /// Reports received so far; setup completes only when this equals totalAdPlatformCount.
    /// </summary>
    int initCount = 0;

    /// <summary>
    /// Invoked when initialization completes or when the init timeout expires.
    /// </summary>
    System.Action mFinishCallback;
    /// <summary>
    /// Receives the show result; each Show call replaces it, so only the latest caller is notified.
    /// </summary>
    System.Action<bool> mCommonCallback;

    /// <summary>
    /// Latest init result per platform; a repeated report for the same type overwrites the earlier
    /// one.
    /// </summary>
    Dictionary<ADType, bool> InitResult;
    Dictionary<string, object> vungle_options = new Dictionary<string, object>();

    bool isInit = false;

    int timeout_init = 15;      // 초기화 타임아웃
    int timeout_show = 5;       // 광고 송출 타임아웃

    /// <summary>
    /// Built in OnAddEvent_UnityAds; carries the result callback that Advertisement.Show uses.
    /// </summary>
    ShowOptions unityAdsOption;

    bool isRequest_vungleAD = false;

    bool isADView = false;
    #endregion
    
    public void Init(System.Action action) {

        if (!Application.isEditor && Application.isMobilePlatform) {  // 모바일에서만 광고 초기화를 진행
            // A second call on mobile returns here without storing the new action, so that action
            // is never invoked.
            if (isInit) {
                Debug.Log("이미 초기화한 상태입니다.");
                return;
            }

            Debug.Log("광고 플랫폼 초기화를 시작합니다.");

            currentType = ADType.UnityAds;
            mFinishCallback = action;
            InitResult = new Dictionary<ADType, bool>();
            totalAdPlatformCount = Enum.GetNames(typeof(ADType)).Length - 1;
            initCount = 0;

            // 광고 플랫폼별 에디터블 스크립트의 이벤트를 추가
            OnAddEvent_UnityAds();

            // Only iOS and Android call Initialize, but every mobile path still reports success
            // below.
            if (Application.platform == RuntimePlatform.IPhonePlayer) {           
                Advertisement.Initialize("YOUR_UNITY_ADS_IOS_GAME_ID");
            }
            else if (Application.platform == RuntimePlatform.Android) {              
                Advertisement.Initialize("YOUR_UNITY_ADS_ANDROID_GAME_ID");
            }

            currentFuncType = FuncType.Init;
            // The init timeout starts before OnInit, which stops it once every platform has reported.
            StartCoroutine("LoopTimeOut");

            // Reports success synchronously instead of waiting on the SDK; with one platform this
            // completes setup, stops the timeout and runs the finish callback, all before isInit
            // is set.
            OnInit(ADType.UnityAds, true);

            isInit = true;
        }
        else {
            // isInit stays false on this path, so a later Init is not blocked.
            Debug.Log("광고 기능은 모바일에서만 동작합니다. 전달된 콜백을 바로 처리합니다.");
            if (action != null) {
                action();
            }
        }
    }

    /// <summary>
    /// isDefaultValue is the result handed straight back when ads cannot run on this platform.
    /// </summary>
    public void Show(System.Action<bool> action, bool isDefaultValue = true) {
        if (!Application.isEditor && Application.isMobilePlatform) {
            if (!isInit) {
                Debug.LogError("광고를 먼저 초기화 해주세요.");
                return;
            }

            if (action == null) {
                Debug.LogError("광고 송출 결과를 받을 이벤트가 없습니다. 확인해주세요.");
                return;
            }
                      
            if (totalAdPlatformCount == 0) {
                Debug.LogError("광고 플랫폼 허용 갯수가 0입니다.");
                return;
            }

            mCommonCallback = null;
            mCommonCallback = action;

            ShowAD();
        }
        else {
            Debug.Log("광고 기능은 모바일에서만 동작합니다. 전달된 콜백은 isDefaultValue로 처리합니다.");
            if (action != null) {
                action(isDefaultValue);
            }
        }
    }

    /// <summary>
    /// When the ad is ready, its result arrives later through unityAdsOption's callback; the show
    /// timeout started at the end reports false through OnShowComplete if no result comes within
    /// timeout_show seconds.
    /// </summary>
    void ShowAD() {
        Debug.Log(string.Format("{0} 플랫폼 광고 노출처리를 시작합니다.", currentType.ToString()));

        switch (currentType) {            
                        
            case ADType.UnityAds:
                if (Advertisement.IsReady()) {
                    // Passes the placement name and the options that carry the result callback
                    // from OnAddEvent_UnityAds.
                    Advertisement.Show("rewardedVideo", unityAdsOption);
                }
                else {
                    // When not ready the callback receives false here and the show timeout is not started.
                    if (mCommonCallback != null) {
                        mCommonCallback(false);
                    }
                    Debug.LogError("UnityADS 준비가되지 않았습니다. 확인해주세요!!");
                    return;
                }
                break;
                    
        }

        isADView = true;

        currentFuncType = FuncType.Show;
        StartCoroutine("LoopTimeOut");
    }

    /// <summary>
    /// Returns the given type unchanged when only one platform is counted. Otherwise it maps the
    /// enum names back to values in declaration order, finds the index of the given type and
    /// returns the entry at the computed index, wrapping to the first entry when past the end.
    /// </summary>
    ADType GetNextType(ADType _currentType) {

        if (totalAdPlatformCount == 1) {
            return _currentType;
        }

        string[] typeOfList = Enum.GetNames(typeof(ADType));
        ADType[] enumOfList = new ADType[typeOfList.Length];

        for (int i = 0; i < typeOfList.Length; i++) {
            ADType _temp = (ADType)Enum.Parse(typeof(ADType), typeOfList[i]);
            enumOfList[i] = _temp;
        }

        int currentCount = 0;
        for (int i = 0; i < enumOfList.Length; i++) {
            if (_currentType == enumOfList[i]) {
                currentCount = i;
                break;
            }
        }

        int nextCount = currentCount++;
        if (nextCount > enumOfList.Length - 1) {
            nextCount = 0;
        }

        return enumOfList[nextCount];
    }

    #region ADEvents
    /// <summary>
    /// Counts one report per call, whatever the platform, and records its result. Only the report
    /// that makes the count equal totalAdPlatformCount runs the completion block. If the current
    /// platform failed or never reported, GetNextType is asked for another one; a returned type
    /// equal to the current one means no switch is possible, and this is logged as an error.
    /// </summary>
    private void OnInit(ADType _type, bool result) {

        initCount++;

        if (InitResult.ContainsKey(_type) == false) {
            InitResult.Add(_type, result);
        }
        else {
            InitResult[_type] = result;
        }

        if (initCount == totalAdPlatformCount) {
            Debug.Log("ADManager Initialize Complete...");

            #region 초기화중 체크되어 있지 않으면 처리 플랫폼 변경
            // Stops the init timeout so it cannot call mFinishCallback a second time.
            StopCoroutine("LoopTimeOut");
            if (InitResult.ContainsKey(currentType)) {
                if (InitResult[currentType] == false) {

                    ADType nextType = GetNextType(currentType);

                    if (nextType == currentType) {
                        string log = string.Format("초기화가 완료되었으나 기본 플랫폼인{0} 및 다른플랫폼 전부 초기화 실패상태입니다. 확인해주세요.", currentType.ToString());
                        Debug.LogError(log);
                    }
                    else {
                        string log = string.Format("초기화가 완료되었으나 기본 플랫폼인 {0}의 초기화가 안되어 있으므로 다음 플랫폼인 {1}로 변경합니다", currentType.ToString(), nextType.ToString());
                        Debug.Log(log);
                        currentType = nextType;
                    }
                }
            }
            else {

                ADType nextType = GetNextType(currentType);
                if (nextType == currentType) {
                    Debug.LogError("초기화 완료후 currentType에 대한 키가 없습니다. 초기화 완료된 키도 없습니다. 확인해주세요!!");
                }
                else {
                    currentType = nextType;
                    Debug.Log("초기화 완료후 currentType에 대한 키가 없습니다. 초기화가 완료된 플랫폼으로 기본광고 상태를 변경합니다. > " + nextType.ToString());
                }
            }

            #endregion
            if (mFinishCallback != null) {
                mFinishCallback();
            }
        }
    }
    
    /// <summary>
    /// Common end of every show, reached from the SDK result or from the timeout: it stops a
    /// pending timeout, advances currentType through GetNextType and passes the result to the
    /// stored callback.
    /// </summary>
    private void OnShowComplete(ADType _type, bool result) {

        isADView = false;

        StopCoroutine("LoopTimeOut");


        currentType = GetNextType(currentType);

        string log = string.Format("광고 종료 함수에 진입. 처리 플랫폼은 {0}이고, 광고 송출 경과는 {1}입니다. 다음 플랫폼은 {2}입니다.",
            _type.ToString(),
            result.ToString(),
            currentType.ToString()
            );
        Debug.Log(log);

        if (mCommonCallback != null) {
            mCommonCallback(result);
        }      
    }
    #endregion


    

    #region 타임아웃 처리
    /// <summary>
    /// Copies currentFuncType at start, so a later change does not alter which limit applies. Time
    /// accumulates one frame at a time; at 60 fps, for example, about 900 frames pass before the
    /// 15-second init limit. On expiry, Init only fires the finish callback, while Show reports
    /// false for currentType. The coroutine is started and stopped by name, because StopCoroutine
    /// with a string stops only coroutines started with the string overload.
    /// </summary>
    IEnumerator LoopTimeOut() {

        FuncType _func = currentFuncType;

        float time = 0f;
        while (true) {

            time += Time.deltaTime;

            yield return null;

            if (_func == FuncType.Init) {
                if (time >= timeout_init) {
                    break;
                }
            }
            else if (_func == FuncType.Show) {

                if (time >= timeout_show) {
                    break;
                }
            }
        }

        if (_func == FuncType.Init) {
            Debug.LogError("ad 초기화 타임아웃!");

            if (mFinishCallback != null) {
                mFinishCallback();
            }
        }
        else if (_func == FuncType.Show) {
            Debug.LogError("광고 시청 타임아웃!");

            OnShowComplete(currentType, false);
        }

    }
    #endregion

    #region AdDelegates
    /// <summary>
    /// Only Finished counts as success; Skipped and Failed both report false.
    /// </summary>
    void OnAddEvent_UnityAds() {

        unityAdsOption = new ShowOptions();
        unityAdsOption.resultCallback = delegate (ShowResult result) {
            switch (result) {

                case ShowResult.Finished:
                    OnShowComplete(ADType.UnityAds, true);
                    break;
                case ShowResult.Skipped:
                    OnShowComplete(ADType.UnityAds, false);
                    break;
                case ShowResult.Failed:
                    OnShowComplete(ADType.UnityAds, false);
                    break;
            }
        };
    }
    #endregion
       

    #region for assist

    void OnApplicationPause(bool pauseStatus) {

    }

    #endregion
}
