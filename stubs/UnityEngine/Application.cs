// Stand-in for UnityEngine's Debug, Application (values for this machine), PlayerPrefs (a file under the
// user's folder), Screen, SystemInfo, Input, Network, LayerMask, Caching and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }

        static void Write(LogType type, object message)
        {
            var text = message == null ? "Null" : message.ToString();
            var ex = message as Exception;
            var trace = ex != null ? ex.StackTrace ?? "" : "";
            if (ex != null) text = ex.GetType().Name + ": " + ex.Message;
            Console.WriteLine((type == LogType.Log ? "" : type + ": ") + text + (ex != null ? "\n" + trace : ""));
            Application.Raise(text, trace, type);
        }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8, Android = 11
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Icelandic = 19, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Raise(string condition, string trace, LogType type)
        {
            var h = logMessageReceived;
            if (h != null) h(condition, trace, type);
        }

        // A phone, as the game is built for: on a desktop player the client's own code takes every purchase and ad as
        // done, so the billing and ad stand-ins (which answer unpaid and not shown) would never be asked.
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        // The version of the running program (the start program's assembly version).
        public static string version
        {
            get { var a = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly(); return a.GetName().Version.ToString(3); }
        }
        /// <summary>
        /// Taken from the current UI culture, not from the device as in Unity: zh-CN, zh-SG and
        /// zh-Hans give ChineseSimplified, other zh names give ChineseTraditional, and other
        /// cultures give the member named by their neutral parent's English name (pt-BR gives
        /// Portuguese), else Unknown.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage lang;
                var c = CultureInfo.CurrentUICulture;
                if (c.Name == "zh-CN" || c.Name == "zh-SG" || c.Name == "zh-Hans") return SystemLanguage.ChineseSimplified;
                if (c.Name.StartsWith("zh")) return SystemLanguage.ChineseTraditional;
                while (!c.IsNeutralCulture && !Equals(c.Parent, CultureInfo.InvariantCulture)) c = c.Parent;
                if (Equals(c, CultureInfo.InvariantCulture)) return SystemLanguage.English;
                return Enum.TryParse(c.EnglishName, out lang) ? lang : SystemLanguage.Unknown;
            }
        }
        // Whether this machine had a network interface up (other than loopback) when first asked.
        // A test may set it, as when the phone loses its network.
        static Lazy<NetworkReachability> s_Reachability = new Lazy<NetworkReachability>(() =>
            System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable()
                ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable);
        public static NetworkReachability internetReachability
        {
            get { return s_Reachability.Value; }
            set { s_Reachability = new Lazy<NetworkReachability>(() => value); }
        }
        // Where PlayerPrefs and caches live: ~/.local/share/unity3d (as Unity's Linux player).
        public static string persistentDataPath
        {
            // No company or product folder is added below unity3d, unlike Unity, so every program
            // on this stub shares one folder.
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d"); }
        }
        // Opening a URL is recorded and logged: there is no browser or store here.
        public static readonly List<string> OpenedURLs = new List<string>();
        public static void OpenURL(string url) { OpenedURLs.Add(url); Debug.Log("Application.OpenURL " + url); }
    }

    // Kept in a plain file of "key<TAB>value" lines (both URL-escaped); a test may point File elsewhere.
    public static class PlayerPrefs
    {
        public static string File = Path.Combine(Application.persistentDataPath, "playerprefs.txt");
        static Dictionary<string, string> s_Values;
        static string s_LoadedFrom;

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values != null && s_LoadedFrom == File) return s_Values;
                s_Values = new Dictionary<string, string>();
                s_LoadedFrom = File;
                if (System.IO.File.Exists(File))
                    foreach (var line in System.IO.File.ReadAllLines(File))
                    {
                        var i = line.IndexOf('\t');
                        if (i > 0) s_Values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                    }
                return s_Values;
            }
        }
        /// <summary>
        /// Each set rewrites the whole file at once, where Unity keeps changes in memory until Save
        /// is called or the player quits.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }
        static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        /// <summary>
        /// Ints and strings share one store: a value saved with SetString("7") reads back through
        /// GetInt as 7, where Unity keeps the types apart and gives the default.
        /// </summary>
        public static int GetInt(string key, int defaultValue) { int i; var v = Get(key); return v != null && int.TryParse(v, out i) ? i : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key) ?? defaultValue; }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(File));
            var lines = new List<string>();
            foreach (var p in Values) lines.Add(Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value));
            System.IO.File.WriteAllLines(File, lines);
        }
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }

    public enum KeyCode { Escape = 27 }

    // No keyboard here: no key or button is ever released.
    public static class Input
    {
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetButtonUp(string buttonName) { return false; }
    }

    public struct NetworkPlayer
    {
        /// <summary>
        /// Always the loopback address, where Unity's old networking gave this machine's own
        /// address.
        /// </summary>
        public string ipAddress { get { return "127.0.0.1"; } }
    }

    public static class Network
    {
        public static NetworkPlayer player { get { return new NetworkPlayer(); } }
    }

    public struct LayerMask
    {
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        /// <summary>
        /// Only Unity's built-in layer names are known, so a layer the project adds gives -1 here
        /// where Unity returns its number.
        /// </summary>
        public static int NameToLayer(string layerName) { return Array.IndexOf(s_Names, layerName); }
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }
}
