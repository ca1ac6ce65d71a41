// Stand-in for the AppsFlyer SDK: accepts the calls and sends nothing.
using System.Collections.Generic;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key) { }
    public static void setAppID(string appID) { }
    public static void init(string devKey) { }
    public static void trackAppLaunch() { }
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues) { }
}
