using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;

/// <summary>
/// Google Play Games sign-in, real-time matches and the cloud-save sign-in at start.
/// </summary>
public class MultiplayerController : MonoBehaviour, RealTimeMultiplayerListener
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

    /// <summary>
    /// A quick game with one opponent of the same level tier (the tiers of the iOS matchmaking).
    /// </summary>
    public void StartMatchMaking()
    {
        uint variant = (uint)UnityIOSBridge.CalculateGameVariation();
        PlayGamesPlatform.Instance.RealTime.CreateQuickGame(1, 1, variant, this);
    }

    public void OnRoomConnected(bool success)
    {
        if (!success)
        {
            // As the iOS "cancelled": back to the home screen.
            gameController.isMultiplayerGame = false;
            ResetGameScene.resetGameSceneScript.RestartGame();
            return;
        }
        string self = PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId;
        List<string> ids = PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants().Select(p => p.ParticipantId).ToList();
        gameController.opponentW = ids.First(id => id != self);
        // The participant whose id sorts first sends the board; the other waits for its 'P' message.
        if (string.CompareOrdinal(self, gameController.opponentW) < 0)
        {
            gameController.setMultiPlayerBoard = true;
            HomeTimeAnim.setUpGameboardOk = true;
        }
        gameController.isMultiplayerGame = true;
        gameController.savPlayerStats["credits"] = gameController.savPlayerStats["credits"] - 25;

        //Analytics here
        Firebase.Analytics.FirebaseAnalytics.LogEvent("Multiplayer_game_" +
            gameController.savPlayerStats["level"] +
            "_" + gameController.savPlayerStats["credits"]);
    }

    public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
    {
        gameController.unloadBoardPosOnmessRecvd(data);
    }

    public void OnPeersDisconnected(string[] participantIds)
    {
        // The match ends with the opponent gone.
        gameController.isMultiplayerGame = false;
        PlayGamesPlatform.Instance.RealTime.LeaveRoom();
    }

    public void OnLeftRoom()
    {
        Debug.Log("Left the multiplayer room");
    }
}
