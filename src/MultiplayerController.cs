using System;
using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Google Play Games sign-in, real-time matches and the cloud-save sign-in at start.
/// </summary>
public class MultiplayerController : MonoBehaviour
{
    public static MultiplayerController Instance;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void SignIntoPlaygames(Action onSignedIn)
    {
        PlayGamesPlatform.Instance.Authenticate((bool success) =>
        {
            if (success)
            {
                onSignedIn();
            }
        });
    }

    public void PlayGamesSigninToLoadCloudSave(gameController controller)
    {
        SignIntoPlaygames(GPG_CloudSaveSystem.Instance.LoadFromCloud);
    }

    public void StartMatchMaking()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // iOS: Game Center matchmaking by level tier; the native side answers through UnityIOSBridge.
            GameCenterLogin.Instance.SignInToGameCenterExceuteMethod(UnityIOSBridge.StartIosMatchMaking);
            return;
        }
    }
}
