// Stand-in for Unity Ads (UnityEngine.Advertisements): initializes, and Show answers on the next frame with Failed,
// as there is no ad here. Only a test's own call may set result to Finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static ShowResult result = ShowResult.Failed;
        static bool initialized;

        public static void Initialize(string gameId) { initialized = true; }
        public static bool IsReady() { return initialized; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult answer = result;
            PlayerLoop.Post(() => showOptions.resultCallback(answer));
        }
    }
}
