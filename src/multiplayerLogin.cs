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
    }

    public void FaceBookFriendsInvite()
    {
    }
}
