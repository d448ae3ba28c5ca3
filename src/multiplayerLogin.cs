using System.Collections.Generic;
using Facebook.Unity;
using Firebase.Auth;
using UnityEngine;

/// <summary>
/// Facebook login, friend invites and received challenges.
/// </summary>
public class multiplayerLogin : MonoBehaviour
{
    public static multiplayerLogin multiplayerLoginScript;
    public static string fbWord;
    public static string fbDef;

    void Awake()
    {
        if (multiplayerLoginScript == null)
        {
            multiplayerLoginScript = this;
        }
    }

    public void OnQuestFbLoginClick()
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, OnFbLogin);
    }

    /// <summary>
    /// Signs in to Firebase with the Facebook token, counts the login quest and looks for a
    /// received challenge.
    /// </summary>
    void OnFbLogin(ILoginResult result)
    {
        if (!FB.IsLoggedIn)
        {
            Debug.Log("Facebook login failed: " + result.Error);
            return;
        }
        Credential credential = FacebookAuthProvider.GetCredential(AccessToken.CurrentAccessToken.TokenString);
        FirebaseAuth.DefaultInstance.SignInWithCredentialAsync(credential);

        // "fblogin" 0 deals the login quest, 1 to 4 the invite quest (SetUpQuest.SetLastQuestDifferent).
        if (gameController.savFitueValues["fblogin"] == 0)
        {
            gameController.savFitueValues["fblogin"] = 1;
        }
        SetUpQuest.questScript.TrackQuestProgress("facebook", 1);

        FB.API("/me/apprequests", HttpMethod.GET, OnAppRequests);
    }

    /// <summary>
    /// A received request whose data is "word|meaning" is a challenge: the first one is taken for
    /// the next round and deleted.
    /// </summary>
    void OnAppRequests(IGraphResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Facebook requests: " + result.Error);
            return;
        }
        foreach (object item in (List<object>)result.ResultDictionary["data"])
        {
            Dictionary<string, object> request = (Dictionary<string, object>)item;
            string[] challenge = ((string)request["data"] ?? "").Split(new[] { '|' }, 2);
            if (challenge.Length == 2)
            {
                // Upper case, as the tiles and gameController's own words are.
                fbWord = challenge[0].Trim().ToUpper();
                fbDef = challenge[1].Trim();
                HomeTimeAnim.isChallengeOn = true;
                FB.API("/" + request["id"], HttpMethod.DELETE);
                return;
            }
        }
    }

    public void FaceBookFriendsInvite()
    {
        FB.AppRequest("Come and play this word game with me!", null, null, null, null, "", "Invite Friends", OnInviteSent);
    }

    /// <summary>
    /// Each invite sent counts the invite quest and raises "fblogin", which deals that quest while
    /// below 5.
    /// </summary>
    void OnInviteSent(IAppRequestResult result)
    {
        if (result.Cancelled || string.IsNullOrEmpty(result.RequestID))
        {
            return;
        }
        gameController.savFitueValues["fblogin"] += 1;
        SetUpQuest.questScript.TrackQuestProgress("invite", 1);
    }
}
