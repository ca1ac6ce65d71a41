/*
 * Talks to the game server over HTTP for the title flow: a status check, a login and push-token
 * registration, each sending a Base64Hepler-encoded JSON body by POST and decoding the reply the
 * same way. CheckStatus must run first, because it stores the root URL, the optional redirect URL
 * and the CDN URL that SetRPI and the title screen read later. ServerLogin picks a credential type
 * from MyUserData and passes it to Login, which sets login_state and lobbyuri for callers that
 * poll them. Every call blocks on the network inside the calling frame. Each successful round trip
 * adds its elapsed milliseconds to loginPerList.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using DLL_Common.Enums;
using DLL_Common.Protocol;
using DLL_Common.Protocol.Auth;
using Newtonsoft.Json;
using UnityEngine;

public class MessageManager : MonoSingleton<MessageManager>
{
    /// <summary>
    /// Default base address. CheckStatus overwrites it with its argument, and SetRPI falls back to
    /// it when no redirect URL is set.
    /// </summary>
    private static string RootURL = "http://192.168.0.93:8080/";
    /// <summary>
    /// Last decoded login reply. It is replaced only when Login's HTTP exchange completes without
    /// throwing.
    /// </summary>
    public LogInResponse guestLogInResponse;

    /// <summary>
    /// Polled by the title screen. ServerLogin resets it to idle, and Login moves it to success,
    /// blocked or fail.
    /// </summary>
    public Login_State login_state = Login_State.idle;
    /// <summary>
    /// Copied from the status reply before the rt check, so it is filled even when the status call
    /// returns a nonzero code.
    /// </summary>
    public int mt_remainsec;

    /// <summary>
    /// Elapsed milliseconds of successful CheckStatus and Login round trips, appended under a lock
    /// on this instance.
    /// </summary>
    private readonly List<int> loginPerList = new List<int>();

    /// <summary>
    /// Lobby host taken from the login reply. It stays empty until a successful login whose lobby
    /// field begins with HOSTPORT.
    /// </summary>
    public string lobbyuri = string.Empty;

    /// <summary>
    /// Shaped as an iterator so a caller can run it with StartCoroutine and read Current
    /// afterwards, but the requests themselves block. It yields exactly one value: the server's rt
    /// when the exchange completes, or an ErrorCode cast to int when sending or receiving fails.
    /// </summary>
    public IEnumerator<int> CheckStatus(string _url)
    {
        RootURL = _url;
        // Start tick for the round-trip time later added to loginPerList.
        var st = Environment.TickCount;
        var json = JsonConvert.SerializeObject(new Request_CheckServiceStatus
        {
            os = 1,
            mkt = 1,
            ai_ver = Application.version
        });

        json = Base64Hepler.Encoding(json, null);
        // ContentLength below is taken from these bytes, so it matches exactly what is written to
        // the request stream.
        var byteArray = Encoding.UTF8.GetBytes(json);
        var request = WebRequest.Create(string.Format("{0}CheckStatus", RootURL));

        request.Method = "POST";
        request.ContentType = "application/json";
        request.ContentLength = byteArray.Length;
        Response_CheckServiceStatus _res = null;

        var err = ErrorCode.None;
        // A yield cannot sit inside a try block that has a catch clause, so failures are recorded
        // in err and yielded after the block.
        try
        {
            using (var dataStream = request.GetRequestStream())
            {
                dataStream.Write(byteArray, 0, byteArray.Length);
                dataStream.Close();
            }
        }
        catch
        {
            MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog("HTTP_EXCEPTION_CheckStatus_ERROR");
            err = ErrorCode.Unknown;
        }

        if (err != ErrorCode.None)
        {
            // A failed send yields Unknown and ends the sequence without trying to read a
            // response.
            yield return (int) err;
            yield break;
        }

        try
        {
            using (var response = request.GetResponse())
            {
                using (var streamReader = new StreamReader(response.GetResponseStream()))
                {
                    var dataStr = streamReader.ReadToEnd();
                    dataStr = Base64Hepler.Decoding(dataStr, null);
                    _res = JsonConvert.DeserializeObject<Response_CheckServiceStatus>(dataStr);
                    // A malformed reply throws in the deserializer, and a null result throws here;
                    // both are reported as HttpException by the catch below.
                    mt_remainsec = _res.mt_remainsec;
                }
            }
        }
        catch
        {
            MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog("HTTP_EXCEPTION_CheckStatus_ERROR");
            err = ErrorCode.HttpException;
        }

        if (err == ErrorCode.None)
        {
            var et = Environment.TickCount;
            // The lock guards loginPerList, which Login also appends to.
            lock (this)
            {
                loginPerList.Add(et - st);
            }

            if (_res.rt == 0)
            {
                // The redirect URL is cleared first, so one from an earlier check does not survive
                // a reply that carries none.
                MonoSingleton<GameManager>.instance.RootRedirectURL = string.Empty;
                if (!string.IsNullOrEmpty(_res.redirection_auth_url))
                    MonoSingleton<GameManager>.instance.RootRedirectURL = _res.redirection_auth_url;
                // Joins the full CDN base to the file list name; TitleManager downloads the asset
                // list from this address.
                MonoSingleton<GameManager>.instance.CDN_URL = _res.cdnurlfull + _res.filelist_filename;
            }

            yield return _res.rt;
        }
        else
        {
            yield return (int) err;
        }
    }

    private void CheckUpdate(int _value)
    {
        if (Application.platform == RuntimePlatform.Android)
            Application.OpenURL("market://details?id=YOUR_PACKAGE_ID");
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            Application.OpenURL("https://itunes.apple.com/app/idYOUR_APP_ID?mt=8");
    }

    /// <summary>
    /// Resets login_state to idle, then logs in with the credential type MyUserData reports. Login
    /// runs synchronously, so on return the state already holds the outcome unless no branch
    /// matched.
    /// </summary>
    public void ServerLogin(string _url, string _rpi)
    {
        login_state = Login_State.idle;
        if (MonoSingleton<MyUserData>.instance.GetCDType() == CDType.Guest)
            GuestLogin(_url, _rpi);
        if (MonoSingleton<MyUserData>.instance.GetCDType() == CDType.GooglePlay)
            AndroidLogin(_url, _rpi);
        if (MonoSingleton<MyUserData>.instance.GetCDType() == CDType.GameCenter)
            IOSLogin(_url, _rpi);
    }

    /// <summary>
    /// Each login helper wraps the GUID from MyUserData as acut in its own credential type and
    /// sends it as JSON. Only the market differs: IOSLogin sends AppStore.
    /// </summary>
    public void GuestLogin(string _url, string _rpi)
    {
        var credential_Guest = new Credential_Guest();
        credential_Guest.acut = MonoSingleton<MyUserData>.instance.GetGUID();
        Login(_url, CDType.Guest, MarketType.AiStore_PRE,
            JsonConvert.SerializeObject(credential_Guest), _rpi);
    }

    public void AndroidLogin(string _url, string _rpi)
    {
        var credential_GooglePlay = new Credential_GooglePlay();
        credential_GooglePlay.acut = MonoSingleton<MyUserData>.instance.GetGUID();
        Login(_url, CDType.GooglePlay, MarketType.AiStore_PRE,
            JsonConvert.SerializeObject(credential_GooglePlay), _rpi);
    }

    public void IOSLogin(string _url, string _rpi)
    {
        var credential_GameCenter = new Credential_GameCenter();
        credential_GameCenter.acut = MonoSingleton<MyUserData>.instance.GetGUID();
        Login(_url, CDType.GameCenter, MarketType.AppStore,
            JsonConvert.SerializeObject(credential_GameCenter), _rpi);
    }

    /// <summary>
    /// Registers a push token with the redirect URL set by CheckStatus, or with RootURL when there
    /// is none. The token is saved in MyUserData.rpi only when the reply's rt is 0; any exception
    /// is logged and swallowed, leaving rpi unchanged.
    /// </summary>
    public void SetRPI(string _regID)
    {
        var _url = RootURL;
        if (!string.IsNullOrEmpty(MonoSingleton<GameManager>.instance.RootRedirectURL))
        {
            _url = MonoSingleton<GameManager>.instance.RootRedirectURL;
        }

        // Market code sent with the token: 200 on iPhone, 1 otherwise.
        var mkt = 1;
        if (Application.platform == RuntimePlatform.Android)
        {
            mkt = 1;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            mkt = 200;
        }

        var json = JsonConvert.SerializeObject(new RegiPushToken_RQ
        {
            uid = MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid,
            pushToken = _regID,
            lang = MonoSingleton<MyUserData>.instance.language.ToString(),
            mkt = mkt
        });
        json = Base64Hepler.Encoding(json, null);
        var byteArray = Encoding.UTF8.GetBytes(json);

        var request = WebRequest.Create(string.Format("{0}RegiPushToken", _url));
        request.Method = "POST";
        request.ContentType = "application/json";
        request.ContentLength = byteArray.Length;
        try
        {
            Util.Log("RegiPushToken_RQ", LogOption.color, "FF00FF");
            using (var dataStream = request.GetRequestStream())
            {
                dataStream.Write(byteArray, 0, byteArray.Length);
                dataStream.Close();
            }

            using (var response = request.GetResponse())
            {
                using (var streamReader = new StreamReader(response.GetResponseStream()))
                {
                    var dataStr = streamReader.ReadToEnd();
                    dataStr = Base64Hepler.Decoding(dataStr, null);
                    var res = JsonConvert.DeserializeObject<RegiPushToken_RS>(dataStr);
                    Util.Log(string.Format("RegiPushToken_RS  res.rt : {0}", res.rt), LogOption.color, "FF00FF");
                    if (res.rt == 0)
                    {
                        MonoSingleton<MyUserData>.instance.rpi = _regID;
                        Util.Log(string.Format("Complete RPI : {0}", MonoSingleton<MyUserData>.instance.rpi), LogOption.color, "FF00FF");
                    }
                }
            }
        }
        catch
        {
            MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog("HTTP_EXCEPTION_RPI_ERROR");
        }
    }

    /// <summary>
    /// Posts the login request to _url and turns the outcome into login_state: fail when the
    /// exchange throws, blocked when rt is nonzero, success when rt is 0.
    /// </summary>
    private void Login(string _url, CDType _type, MarketType _market,
        string _cdData, string _rpi)
    {
        var st = Environment.TickCount;
        var logInRequest = new LogInRequest();
        logInRequest.CD_Type = (int) _type;
        logInRequest.CD_Data = _cdData;
        logInRequest.lang = MonoSingleton<MyUserData>.instance.language.ToString();
        logInRequest.os = Application.platform.ToString();
        logInRequest.os_v = SystemInfo.operatingSystem;
        logInRequest.rpi_token = _rpi;
        logInRequest.mkt = (int) _market;
        // CountryCode must already be filled; the title screen waits for it before logging in.
        logInRequest.cont = MonoSingleton<GameManager>.instance.CountryCode;
        logInRequest.rpi_token = MonoSingleton<MyUserData>.instance.rpi;
        var json = JsonConvert.SerializeObject(logInRequest);
        json = Base64Hepler.Encoding(json, null);
        var byteArray = Encoding.UTF8.GetBytes(json);

        var request = WebRequest.Create(string.Format("{0}LogIn", _url));
        request.Method = "POST";
        request.ContentType = "application/json";
        request.ContentLength = byteArray.Length;
        var err = ErrorCode.None;
        try
        {
            using (var dataStream = request.GetRequestStream())
            {
                dataStream.Write(byteArray, 0, byteArray.Length);
                dataStream.Close();
            }

            using (var response = request.GetResponse())
            {
                using (var streamReader = new StreamReader(response.GetResponseStream()))
                {
                    var dataStr = streamReader.ReadToEnd();
                    dataStr = Base64Hepler.Decoding(dataStr, null);
                    guestLogInResponse = JsonConvert.DeserializeObject<LogInResponse>(dataStr);
                }
            }
        }
        catch
        {
            MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog("HTTP_EXCEPTION_Login_ERROR");
            err = ErrorCode.HttpException;
        }

        if (err == ErrorCode.None)
        {
            var et = Environment.TickCount;
            lock (this)
            {
                loginPerList.Add(et - st);
            }

            if (guestLogInResponse.rt == 0)
            {
                // Splits the lobby field on the full-width at sign; for example HOSTPORT＠h:p gives
                // lobbyuri h:p. Any other prefix leaves lobbyuri as it was while still reporting
                // success.
                var strArray = guestLogInResponse.lb_cntif.Split('＠');
                switch (strArray[0])
                {
                    case "HOSTPORT":
                        lobbyuri = strArray[1];
                        break;
                }

                login_state = Login_State.success;
            }
            else
            {
                login_state = Login_State.blocked;
            }
        }
        else
        {
            login_state = Login_State.fail;
        }
    }

    /// <summary>
    /// Outcomes of a login attempt, as read by TitleManager.ProcessLoading.
    /// </summary>
    public enum Login_State
    {
        idle,
        success,
        fail,
        blocked
    }
}
