using System.Collections;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// First-time tutorials, and the save stamp that saveLoadManager writes with every save.
/// </summary>
public class FtueScript : MonoBehaviour
{
    public static FtueScript Instance;
    public static bool readyToGiveRewardKey;

    public BannerView bannerView;
    public GameObject homeplayFtue;
    public GameObject hometimeFtue2ndTime;
    public GameObject randomPowerFtue;
    public GameObject ftuePwrObj;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The integrity stamp gameController.TestParippu checks on load, made from the same values.
    /// </summary>
    public string MakeParippu()
    {
        int cheksum1 = 0;
        int check2 = 0;
        foreach (int value in gameController.savPlayerStats.Values)
        {
            cheksum1 += value;
        }
        foreach (int value in gameController.savSkilltree.Values)
        {
            cheksum1 += value;
        }
        foreach (int value in gameController.savVaultKeys.Values)
        {
            cheksum1 += value;
        }
        foreach (int value in gameController.savPurchaseDict.Values)
        {
            cheksum1 += value;
        }
        foreach (string value in gameController.savTimers.Values)
        {
            int.TryParse(value, out check2);
            cheksum1 += check2;
        }
        foreach (int value in gameController.savPowerShard.Values)
        {
            cheksum1 += value;
        }
        return (cheksum1 * 21).ToString() + SystemInfo.deviceUniqueIdentifier + gameController.savPlayerHeartTimer;
    }

    /// <summary>
    /// Makes and loads the bottom banner. Callers check savPurchaseDict["noAd"] first.
    /// </summary>
    public void RequestBanner()
    {
        string adUnitId = "ca-app-pub-0000000000000000/0000000000";
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

    public void ShowHomeplayFtue() { }

    public void HideHomeplayFtue() { }

    public IEnumerator WelcomeToJumbleTwist() { yield break; }

    public void ShowWordbagFtue() { }

    public void HideWordbagFtue() { }

    public void ShowFtuePowerBar() { }

    public void FtuePowerBarHandAnimation() { }

    public void ShowLbNoPowerFtue() { }

    public void ShowSkillTreeFtue() { }

    public void HideSkillTreeFtue() { }

    public void AnimSkillTreeFtue() { }

    public void ShowRandomPowerFtue() { }

    public IEnumerator RandomPowerFtueLastLegAnim() { yield break; }

    public void PromptToUsePowerWhenCorneredInLevel2() { }

    public IEnumerator HomeFtueWithKeyVault(int step) { yield break; }

    public IEnumerator PowerBuyTraining() { yield break; }

    public IEnumerator ActivateKeyReward() { yield break; }

    public void DestroyFitueObj() { }

    public void StopAllCoroutinesOnFtueScript()
    {
        StopAllCoroutines();
    }
}
