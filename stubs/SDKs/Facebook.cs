// Stand-in for the Facebook SDK (Facebook.Unity): initializes, and answers not signed in: a login comes back
// cancelled and an app request with an error, on the next frame.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult { }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }
        IEnumerable<string> To { get; }
    }

    class NotSignedInResult : ILoginResult, IAppRequestResult
    {
        public string Error { get; set; }
        public bool Cancelled { get { return true; } }
        public string RequestID { get { return null; } }
        public IEnumerable<string> To { get { return null; } }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        /// <summary>
        /// Always false in this stub, even after Init, so code guarded by it never sees a signed-in
        /// user, unlike the Facebook SDK after a successful login.
        /// </summary>
        public static bool IsLoggedIn { get { return false; } }

        public static void Init(InitDelegate onInitComplete)
        {
            PlayerLoop.Post(() =>
            {
                IsInitialized = true;
                if (onInitComplete != null) onInitComplete();
            });
        }

        public static void ActivateApp() { }
        public static void LogOut() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            PlayerLoop.Post(() => callback(new NotSignedInResult()));
        }

        public static void AppRequest(string message, FacebookDelegate<IAppRequestResult> callback = null)
        {
            PlayerLoop.Post(() => callback(new NotSignedInResult { Error = "Not signed in to Facebook" }));
        }
    }
}
