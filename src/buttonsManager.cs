using UnityEngine;

/// <summary>
/// Buttons that live beside gameController: the in-game settings panel and the rate prompt.
/// </summary>
public class buttonsManager : MonoBehaviour
{
    public static buttonsManager buttonsManagerScript;

    void Awake()
    {
        buttonsManagerScript = this;
    }

    /// <summary>
    /// Opens or closes the settings panel, the first child of the settings object.
    /// </summary>
    public void settingsClick(GameObject settings)
    {
        GameObject panel = settings.transform.GetChild(0).gameObject;
        panel.SetActive(!panel.activeSelf);
    }

    public void RateOnPlayStore()
    {
        Application.OpenURL("market://details?id=" + Application.identifier);
        gameController.savHasRated = true;
        gameController.savFitueValues["hasRated"] = 1;
        SetUpQuest.questScript.TrackQuestProgress("rate", 1);
    }
}
