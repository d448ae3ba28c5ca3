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
        PlayGamesPlatform.Instance.SavedGame.CommitUpdate(saveName, data, (bool success) => Debug.Log("cloud save written: " + success));
    }

    public void LoadFromCloud()
    {
        PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(saveName, (bool success, byte[] data) => saveLoadManager.ProcessCloudData(success ? data : null));
    }
}
