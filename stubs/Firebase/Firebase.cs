// Stand-in for Firebase (not the real SDK): analytics events are recorded and logged; auth signs
// in with the Facebook token as the Facebook stand-in's user.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase
{
    internal static class FirebaseStandIn { }
}

namespace Firebase.Messaging
{
    internal static class MessagingStandIn { }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static readonly List<string> Events = new List<string>();

        public static void LogEvent(string name)
        {
            Events.Add(name);
            UnityEngine.Debug.Log("Analytics event: " + name);
        }
    }
}

namespace Firebase.Auth
{
    public class FirebaseUser
    {
        public string DisplayName { get; internal set; }
        public string UserId { get; internal set; }
    }

    public class Credential
    {
        internal string Token;
    }

    public static class FacebookAuthProvider
    {
        public static Credential GetCredential(string accessToken)
        {
            return new Credential { Token = accessToken };
        }
    }

    public class FirebaseAuth
    {
        static readonly FirebaseAuth instance = new FirebaseAuth();

        public static FirebaseAuth DefaultInstance { get { return instance; } }

        public FirebaseUser CurrentUser { get; internal set; }

        public Task<FirebaseUser> SignInWithCredentialAsync(Credential credential)
        {
            // Any non-empty token is accepted, and the task is already complete on return; the SDK
            // checks the token with the server and finishes later.
            if (credential == null || string.IsNullOrEmpty(credential.Token))
            {
                return Task.FromException<FirebaseUser>(new System.InvalidOperationException("no token"));
            }
            CurrentUser = new FirebaseUser
            {
                DisplayName = Facebook.Unity.FB.StandInUserName,
                UserId = "firebase-" + Facebook.Unity.FB.StandInUserId
            };
            return Task.FromResult(CurrentUser);
        }
    }
}
