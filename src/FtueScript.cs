using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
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
    public GameObject welcomeFtue, wordbagFtue, pwrBarFtue, lbNoPowerFtue, powerPromptFtue, skillTreeFtue, keyVaultFtue, powerBuyFtue;
    public GameObject blueKey3star;

    static readonly string[] SkillTreeSteps = { "Tap Activate to spend your power shards", "Talent learned! Close the tree and play" };
    int skillTreeStep;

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

    /// <summary>
    /// At every scene start (gameController.Start). The play hint shows until PLAY is pressed once; otherwise it
    /// goes at once, so that RunOnceInUpdate starts no welcome. Until the reward-key game is played ("reward" 0),
    /// a key waiting in the vault is pointed at, or else the next PLAY hands the reward key on (HomeTimeAnim).
    /// </summary>
    public void ShowHomeplayFtue()
    {
        if (IsNew("homeplay"))
        {
            homeplayFtue.SetActive(true);
        }
        else
        {
            // Destroy takes effect at the end of the frame; RunOnceInUpdate reads the field before that.
            Destroy(homeplayFtue);
            homeplayFtue = null;
        }
        bool keyWaiting = gameController.savVaultKeys["total"] > 0;
        hometimeFtue2ndTime.SetActive(IsNew("reward") && keyWaiting);
        readyToGiveRewardKey = IsNew("reward") && !keyWaiting;
    }

    public void HideHomeplayFtue()
    {
        welcomeFtue.SetActive(false);
        if (hometimeFtue2ndTime)
        {
            Destroy(hometimeFtue2ndTime);
        }
        if (homeplayFtue)
        {
            Destroy(homeplayFtue);
            Done("homeplay");
        }
    }

    public IEnumerator WelcomeToJumbleTwist()
    {
        welcomeFtue.SetActive(true);
        yield return new WaitForSeconds(3);
        welcomeFtue.SetActive(false);
    }

    public void ShowWordbagFtue()
    {
        wordbagFtue.SetActive(IsNew("wordbag"));
    }

    public void HideWordbagFtue()
    {
        if (Showing(wordbagFtue))
        {
            wordbagFtue.SetActive(false);
            Done("wordbag");
        }
    }

    /// <summary>At Go, with ShowLbNoPowerFtue: the power-bar hint when the bar holds a power.</summary>
    public void ShowFtuePowerBar()
    {
        if (IsNew("pwrbar") && HasBarPower())
        {
            pwrBarFtue.SetActive(true);
        }
    }

    /// <summary>A bar power touched or used: the power-bar hint (and the level-2 prompt) has done its job.</summary>
    public void FtuePowerBarHandAnimation()
    {
        if (Showing(pwrBarFtue) || Showing(powerPromptFtue))
        {
            pwrBarFtue.SetActive(false);
            powerPromptFtue.SetActive(false);
            Done("pwrbar");
        }
    }

    public void ShowLbNoPowerFtue()
    {
        if (IsNew("letterboard") && !HasBarPower())
        {
            lbNoPowerFtue.SetActive(true);
        }
    }

    public void ShowSkillTreeFtue()
    {
        if (IsNew("skilltree"))
        {
            skillTreeFtue.SetActive(true);
        }
    }

    public void HideSkillTreeFtue()
    {
        if (Showing(skillTreeFtue))
        {
            skillTreeFtue.SetActive(false);
            Done("skilltree");
        }
    }

    /// <summary>A talent tapped with shards enough, then activated: the hint moves on a step.</summary>
    public void AnimSkillTreeFtue()
    {
        if (Showing(skillTreeFtue) && skillTreeStep < SkillTreeSteps.Length)
        {
            skillTreeFtue.GetComponent<Text>().text = SkillTreeSteps[skillTreeStep++];
        }
    }

    /// <summary>A long swap dealt onto the board: while it is explained, no other power is dealt (activatePower).</summary>
    public void ShowRandomPowerFtue()
    {
        if (IsNew("autopwr"))
        {
            randomPowerFtue.SetActive(true);
            ftuePwrObj = randomPowerFtue;
        }
    }

    /// <summary>A board power held and used: the random-power hint is done.</summary>
    public IEnumerator RandomPowerFtueLastLegAnim()
    {
        if (Showing(randomPowerFtue))
        {
            randomPowerFtue.SetActive(false);
            ftuePwrObj = null;
            Done("autopwr");
        }
        yield break;
    }

    /// <summary>After each move (checkWord): on level 2 with 3 moves or fewer, a power in the bar is suggested.</summary>
    public void PromptToUsePowerWhenCorneredInLevel2()
    {
        if (gameController.savPlayerStats["level"] == 2 && gameController.totalMoves <= 3 && IsNew("pwrbar") && HasBarPower() && powerPromptFtue)
        {
            powerPromptFtue.SetActive(true);
        }
    }

    /// <summary>
    /// The key vault with a key won in the reward-key game: 0 vault opened, 1 key touched, 3 its cards opened,
    /// which ends the reward-key game ("reward" 1).
    /// </summary>
    public IEnumerator HomeFtueWithKeyVault(int step)
    {
        if (step == 0)
        {
            if (hometimeFtue2ndTime)
            {
                Destroy(hometimeFtue2ndTime);
            }
            keyVaultFtue.SetActive(IsNew("reward") && gameController.savVaultKeys["total"] > 0);
        }
        else if (step == 1 && Showing(keyVaultFtue))
        {
            keyVaultFtue.GetComponent<Text>().text = "Turn the key, then open the three cards";
        }
        else if (step == 3 && Showing(keyVaultFtue))
        {
            keyVaultFtue.SetActive(false);
            Done("reward");
        }
        yield break;
    }

    /// <summary>The store opened from a round to buy power cells: a hint there until the store closes.</summary>
    public IEnumerator PowerBuyTraining()
    {
        if (IsNew("powerBuy"))
        {
            powerBuyFtue.SetActive(true);
            while (powerBuyFtue.activeInHierarchy)
            {
                yield return null;
            }
            powerBuyFtue.SetActive(false);
            Done("powerBuy");
        }
    }

    /// <summary>
    /// Started at scene start when PLAY handed the reward key on (giveRewardKey): once the player said Go, the key
    /// waits on the board until the first touch; a touch on the key itself (gameController.OnRewardKeyTouch turns its
    /// collider off) puts a rare key in the vault.
    /// </summary>
    public IEnumerator ActivateKeyReward()
    {
        gameController.giveRewardKey = false;
        readyToGiveRewardKey = false;
        while (!wordsBagScript.hasPLayerSaidGo)
        {
            yield return null;
        }
        blueKey3star.SetActive(true);
        gameController.isRewardKeyActive = true;
        while (gameController.isRewardKeyActive)
        {
            yield return null;
        }
        blueKey3star.SetActive(false);
        if (!blueKey3star.GetComponent<BoxCollider2D>().enabled && gameController.savVaultKeys["total"] < 6)
        {
            gameController.savVaultKeys["rare"]++;
            gameController.savVaultKeys["total"]++;
        }
    }

    /// <summary>A round won (PlayEndGameAnim): its hints go; the letter-board one is done.</summary>
    public void DestroyFitueObj()
    {
        if (Showing(lbNoPowerFtue))
        {
            Done("letterboard");
        }
        foreach (GameObject ftue in new[] { lbNoPowerFtue, pwrBarFtue, randomPowerFtue, powerPromptFtue })
        {
            Destroy(ftue);
        }
    }

    public void StopAllCoroutinesOnFtueScript()
    {
        StopAllCoroutines();
    }

    // A tutorial shows while its flag is 0 and is set to 1 once done; the flags are saved with the profile.
    static bool IsNew(string ftue)
    {
        return gameController.savFitueValues[ftue] == 0;
    }

    static void Done(string ftue)
    {
        gameController.savFitueValues[ftue] = 1;
    }

    static bool Showing(GameObject ftue)
    {
        return ftue && ftue.activeSelf;
    }

    // The powers gameController.UnlockedPowers puts in the bar.
    static bool HasBarPower()
    {
        return gameController.savPowerBagCharges.Any(p => p.Key != "powerfree" && p.Value > 0);
    }
}
