// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in service: Init calls back at once,
// the app link is empty, and a login never signs in.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result);

    public interface IAppLinkResult
    {
        string RawResult { get; }
        string Url { get; }
    }

    public interface ILoginResult { }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; private set; }
        public string UserId { get; private set; }
    }

    public static class FB
    {
        class Result : IAppLinkResult, ILoginResult
        {
            public string RawResult { get { return "{}"; } }
            public string Url { get { return ""; } }
        }

        public static string AppId { get { return "0"; } }
        public static string GraphApiVersion { get { return "v0.0"; } }
        public static bool IsLoggedIn { get { return false; } }

        /// <summary>
        /// onHideUnity is never called here, while the real SDK calls it when its own view hides or
        /// shows the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            onInitComplete();
        }

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            callback(new Result());
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            callback(new Result());
        }
    }
}
