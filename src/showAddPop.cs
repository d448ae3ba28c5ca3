/*
 * Shows rewarded video ads and the out-of-power pop-up. Start loads an ad and subscribes to its
 * rewarded and closed events. The reward callback only sets a flag; Update then applies the reward
 * on its next frame, using the context that OnAdpopClick stored, and requests the next ad. The buy
 * button sends players with enough credits to the store, and otherwise turns the price red.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using System;

public class showAddPop : MonoBehaviour
{
    public GameObject adPop;
    public GameObject adPopBuy;
    public GameObject store;
    public GameObject letterboard;

    private RewardBasedVideoAd rewardBasedVideo;
	public GameObject adpogetheart;
	public GameObject homeheartCt;
    public GameObject continuewatchad;
    /// <summary>
    /// One of "home", "moves" or "power", set when an ad is requested; any other value earns
    /// nothing in AddAdRewards.
    /// </summary>
    private string adContext;

    public GameObject _gamecontroller;
    private gameController gamescript;
    /// <summary>
    /// Raised by the ad reward callback and consumed by Update, so the reward is applied inside the
    /// frame loop.
    /// </summary>
    private bool hasAdRewardAdded;
    private Coroutine adPopFade;
    public GameObject _wordbag;
    public GameObject[] topBtmUis;
    public GameObject _homeSocial;

    void Start()
    {
        gamescript = _gamecontroller.GetComponent<gameController>();
         rewardBasedVideo = RewardBasedVideoAd.Instance;
        RequestRewardedVideo();

        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
    }

    private void Update()
    {
        if (hasAdRewardAdded)
        {
            AddAdRewards();
            hasAdRewardAdded = false;
            RequestRewardedVideo();
        }
    }

    /// <summary>
    /// With at least 200 credits the buy text is reset to white before the pop-up appears.
    /// </summary>
    public void onClickEmptyPower()
    {
        if (gameController.savPlayerStats["credits"] > 199)
        {
            adPopBuy.GetComponentInChildren<Text>().color = Color.white;
        }
        PlayAudio.Instance.playAudioInstance(20);
        StartCoroutine(gameController.gameControllerScript.ShowHelpingHandWhenOutOfPower());
        // A new tap restarts the 3.5 s pop-up instead of leaving the earlier timer to hide it.
        if (adPopFade != null)
        {
            StopCoroutine(adPopFade);
        }
        adPopFade = StartCoroutine(fadeAdpop());

    }

    /// <summary>
    /// In game the store opens from 100 credits and hides the letterboard or word bag UI. At home
    /// the store opens from 500 credits. Below either threshold the price text turns red.
    /// </summary>
    public void onAdpopBuyClick(string context)
    {
        if (context == "ingame")
        {
            if (gameController.savPlayerStats["credits"] > 99)
            {
                store.SetActive(true);
                if (letterboard.activeSelf)
                {
                    letterboard.SetActive(false);
                    foreach (var item in topBtmUis)
                    {
                        item.SetActive(false);
                    }
                }
                if (_wordbag.activeSelf)
                {
                    var bagAnim = _wordbag.GetComponent<Animator>();
                    bagAnim.SetInteger("speed", 2);
                    foreach (var item in topBtmUis)
                    {
                        item.SetActive(false);
                    }
                }
                StartCoroutine(FtueScript.Instance.PowerBuyTraining());
            }
            else if (gameController.savPlayerStats["credits"] < 100)
            {
                adPopBuy.GetComponentInChildren<Text>().color = Color.red;
            }
        }
        else if (context == "home")
        {
            if (gameController.savPlayerStats["credits"] > 499)
            {
                gameController.homeTimeAnimScript.onStoreIconClick();

            }
            else if (gameController.savPlayerStats["credits"] < 500)
            {
                adpogetheart.GetComponentInChildren<Text>().color = Color.red;
            }

        }

    }

    /// <summary>
    /// The context is stored even when no ad is loaded, so the next reward uses whichever context
    /// was clicked last.
    /// </summary>
    public void OnAdpopClick(string context)
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        adContext = context;
    }

    /// <summary>
    /// Home adds one heart and refreshes its label, moves adds three moves, and power adds one
    /// battery, each followed by a refresh of that display.
    /// </summary>
    void AddAdRewards()
    {
        if (adContext == "home")
        {
            gameController.savPlayerStats["hearts"] += 1;
            homeheartCt.GetComponent<Text>().text = gameController.savPlayerStats["hearts"].ToString();

        }
        else if (adContext == "moves")
        {
            gameController.totalMoves += 3;
            gamescript.checkMovesNo();
        }
        else if (adContext == "power")
        {
            gameController.savPlayerInventory["battery"] += 1;
            gamescript.setUpPowerBar();
        }
    }

    private void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        hasAdRewardAdded = true;
        gameController.hasWatchedAdOrLevelFaild = true;
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        Debug.Log("ad interrupted");
        // Loads a fresh ad so the next Show has one ready.
        RequestRewardedVideo();
    }

    IEnumerator fadeAdpop()
    {
        StopCoroutine("fadeAdpop");
        adPop.SetActive(true);
        yield return new WaitForSeconds(3.5f);
        adPop.SetActive(false);
    }

    /// <summary>
    /// Loads a new rewarded video into the shared instance, using a default request.
    /// </summary>
    void RequestRewardedVideo()
    {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
        AdRequest request = new AdRequest.Builder().Build();
        this.rewardBasedVideo.LoadAd(request, adUnitId);

    }
}
