// Stand-in for the Facebook SDK (not the real SDK): sign-in always succeeds as the stand-in user
// named by the settings FACEBOOK_USER_NAME and FACEBOOK_USER_ID.
using System;

namespace Facebook.MiniJSON
{
    internal static class MiniJsonStandIn { }
}

namespace Facebook.Unity
{
    public class AccessToken
    {
        public string UserId { get; internal set; }
        public string TokenString { get; internal set; }

        public static AccessToken CurrentAccessToken { get; internal set; }
    }

    public static class FB
    {
        public static string StandInUserName
        {
            get { return Environment.GetEnvironmentVariable("FACEBOOK_USER_NAME") ?? "Sam Player"; }
        }

        public static string StandInUserId
        {
            get { return Environment.GetEnvironmentVariable("FACEBOOK_USER_ID") ?? "1000"; }
        }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }
    }
}
