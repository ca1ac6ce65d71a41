// Stand-in for Stan's Assets (Android Native, IOS Native, Ultimate Mobile): the common pattern and models, Google
// Play sign-in, Game Center, the locale and the toast. Nobody signs in here: Google Play and Game Center answer
// "not signed in" on the next frame, as the SDKs answer asynchronously. Billing is in StansAssets_Billing.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using SA.Common.Models;
using UnityEngine;

namespace SA.Common.Pattern
{
    /// <summary>
    /// A plain object made on first use in this stub, unlike Stan's Assets, where the singleton is
    /// a component on a GameObject, so no Unity messages such as Awake reach it.
    /// </summary>
    public abstract class Singleton<T> where T : Singleton<T>, new()
    {
        static T instance;
        public static T Instance { get { return instance ?? (instance = new T()); } }
    }
}

namespace SA.Common.Models
{
    public class Error
    {
        public int Code { get; private set; }
        public string Message { get; private set; }
        public Error(int code, string message) { Code = code; Message = message; }
    }

    public class Result
    {
        public Error Error { get; private set; }
        public Result() { }
        public Result(Error error) { Error = error; }
        public bool IsSucceeded { get { return Error == null; } }
        public bool HasError { get { return Error != null; } }
    }
}

namespace SA.Common.Data
{
    public static class Json
    {
        // A flat dictionary as a JSON object of strings, which is all the client serializes.
        public static string Serialize(object obj)
        {
            var members = new List<string>();
            // Every key and value is written as a quoted string from ToString, so numbers and
            // bools come out as strings, and a value that is not an IDictionary fails the cast;
            // the library's serializer also writes numbers, lists and nested objects as JSON.
            foreach (DictionaryEntry e in (IDictionary)obj) members.Add(Quote(e.Key) + ":" + Quote(e.Value));
            return "{" + string.Join(",", members.ToArray()) + "}";
        }

        static string Quote(object s) { return "\"" + s.ToString().Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""; }
    }
}

namespace UM_ExampleScene
{
    public interface IExampleScene { }
}

public enum GP_ConnectionResultCode { SUCCESS = 0, SIGN_IN_REQUIRED = 4 }

public class GooglePlayConnectionResult
{
    public GP_ConnectionResultCode code = GP_ConnectionResultCode.SIGN_IN_REQUIRED;
    public bool IsSuccess { get { return code == GP_ConnectionResultCode.SUCCESS; } }
}

public class GooglePlayConnection : SA.Common.Pattern.Singleton<GooglePlayConnection>
{
    public static Action<GooglePlayConnectionResult> ActionConnectionResultReceived = delegate { };
    public static Action ActionPlayerConnected = delegate { };
    public static Action ActionPlayerDisconnected = delegate { };

    public bool IsConnected { get { return false; } }

    public void Connect() { PlayerLoop.Post(() => ActionConnectionResultReceived(new GooglePlayConnectionResult())); }
}

public class GooglePlayerTemplate
{
    public string playerId;
}

public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager>
{
    public GooglePlayerTemplate player;   // null: not signed in
}

public class GooglePlusAPI : SA.Common.Pattern.Singleton<GooglePlusAPI>
{
    public void ClearDefaultAccount() { }
}

public class GK_Player
{
    public string Id;
}

public static class GameCenterManager
{
    public static Action<Result> OnAuthFinished = delegate { };
    public static bool IsInitialized { get; private set; }
    public static bool IsPlayerAuthenticated { get { return false; } }
    public static GK_Player Player { get { return null; } }

    public static void Init()
    {
        PlayerLoop.Post(() =>
        {
            IsInitialized = true;
            OnAuthFinished(new Result(new Error(0, "Not signed in to Game Center")));
        });
    }
}

public class UM_LocaleInfo
{
    public string CountryCode;
}

public class UM_Location : SA.Common.Pattern.Singleton<UM_Location>
{
    public static Action<UM_LocaleInfo> OnLocaleLoaded = delegate { };

    public void GetLocale()
    {
        PlayerLoop.Post(() => OnLocaleLoaded(new UM_LocaleInfo { CountryCode = RegionInfo.CurrentRegion.TwoLetterISORegionName }));
    }
}

public static class AndroidToast
{
    public static void ShowToastNotification(string text) { }
}
