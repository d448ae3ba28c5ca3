using UnityEngine;
using GooglePlayGames;

/// <summary>
/// The profile's copy in the cloud (Google Play Games saved games).
/// </summary>
public class GPG_CloudSaveSystem : MonoBehaviour
{
    public static GPG_CloudSaveSystem Instance;
    const string saveName = "wordpuzzle";

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void SaveToCloud(byte[] data)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // iOS: iCloud, through the native bridge.
            UnityIOSBridge.SentByteArrayToIOs(data);
            return;
        }
        PlayGamesPlatform.Instance.SavedGame.CommitUpdate(saveName, data, (bool success) => Debug.Log("cloud save written: " + success));
    }

    public void LoadFromCloud()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // iOS: signed in to Game Center, the iCloud bytes go to saveLoadManager.ProcessCloudData.
            GameCenterLogin.Instance.SignInToGameCenterExceuteMethod(UnityIOSBridge.GetByteArrayFromIOs);
            return;
        }
        PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(saveName, (bool success, byte[] data) => saveLoadManager.ProcessCloudData(success ? data : null));
    }
}
