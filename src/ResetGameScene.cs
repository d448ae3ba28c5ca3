/*
 * Handles the ways back to the start of the game. Each restart path clears the same shared
 * power-up flags, marks the home screen as active, saves the player through saveLoadManager and
 * reloads the active scene. RestartGame also decides whether to show an interstitial ad, settles
 * quest progress and destroys the ad views first. The interstitial exists only after
 * RequestInterstitial has built and loaded it; Start initialises the ads SDK and publishes this
 * component through the static field.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using GoogleMobileAds.Api;

public class ResetGameScene : MonoBehaviour {

    private InterstitialAd interstitial;
    public static ResetGameScene resetGameSceneScript;
    // Use this for initialization

    void Start() {

        string appId = "ca-app-pub-0000000000000000~0000000000";
        MobileAds.Initialize(appId);
        resetGameSceneScript = gameObject.GetComponent<ResetGameScene>();

    }

    void ShowInterStitialAd(){

        // Shows nothing if RequestInterstitial was never called or the ad has not finished
        // loading, but the flag below is cleared either way.
        if (interstitial != null && interstitial.IsLoaded()) {
            interstitial.Show();
        }


        gameController.hasWatchedAdOrLevelFaild = false;

    }


	public void RestartGame (){

        //Check if on homescreen, if true, skilltree restart
        if(HomeTimeAnim.isOnHomeScreen){
            
            KeyVaultRestart();
        }else{

            //Engagement add

            if (gameController.savPurchaseDict["noAd"] == 0 && !gameController.hasWatchedAdOrLevelFaild)
            {
                // The ad chance rises with level, given Random.Range's exclusive upper bound:
                // above 5 always, level 5 one in two, level 4 one in five, level 3 one in ten, and
                // level 2 or below never. Example: at level 4, only Random.Range(0,5) returning 1
                // shows the ad.
                if (gameController.savPlayerStats["level"] > 5)
                {
                    ShowInterStitialAd();
                }
                else if (gameController.savPlayerStats["level"] > 4 && Random.Range(0,2) == 1)
                {
                    ShowInterStitialAd();
                }
                else if (gameController.savPlayerStats["level"] > 3 && Random.Range(0,5) == 1)
                {
                    ShowInterStitialAd();
                }
                else if (gameController.savPlayerStats["level"] > 2 && Random.Range(0,10) == 1)
                {
                    ShowInterStitialAd();
                }
            }
            // Only the restart right after a watched ad or a failed level goes without one.
            gameController.hasWatchedAdOrLevelFaild = false;

            gameController.totalMoves = 0;

            // The interstitial is destroyed on every non-home restart, so another ad needs a new
            // RequestInterstitial call.
            if (interstitial != null)
            {
                interstitial.Destroy();
            }


            //Quest stuff
            if (SetUpQuest.hasPowerUsed)
            {

                // pwrBarScript.ControlBatteryUse sets this flag when it spends a battery. Only a
                // game that never set it counts toward the 'without using power' quest, and the
                // flag is reset so the next game starts clear.
                SetUpQuest.hasPowerUsed = false;


            }
            else
            {

                SetUpQuest.questScript.TrackQuestProgress("without using power", 1);

            }




            //Destroy the banners

            if (FtueScript.Instance.bannerView != null)
            {
                FtueScript.Instance.bannerView.Destroy();
            }







            pwrBarScript.hasPowerTouched = false;
            gameController.powerUpActivated = false;
            wordsBagScript.hasPLayerSaidGo = false;


            // Set before saving and reloading so the reloaded scene starts on the home screen in
            // single-player mode.
            HomeTimeAnim.isOnHomeScreen = true;
            gameController.isMultiplayerGame = false;

            saveLoadManager.savePlayer();


            SceneManager.LoadScene (SceneManager.GetActiveScene ().name);

        }

	}



    public void WordBagRestartGame()
    {


        pwrBarScript.hasPowerTouched = false;
        gameController.powerUpActivated = false;
        wordsBagScript.hasPLayerSaidGo = false;


        HomeTimeAnim.isOnHomeScreen = true;
        HomeTimeAnim.hasplayerOpenedSkillTree = false;


        saveLoadManager.savePlayer();


        SceneManager.LoadScene(SceneManager.GetActiveScene().name);

    }


    public void SkillTreeRestartGame()
    {
        FtueScript.Instance.HideSkillTreeFtue();


        pwrBarScript.hasPowerTouched = false;
        gameController.powerUpActivated = false;
        wordsBagScript.hasPLayerSaidGo = false;


        HomeTimeAnim.isOnHomeScreen = true;
        HomeTimeAnim.hasplayerOpenedSkillTree = false;

        //Save

        saveLoadManager.savePlayer();


        SceneManager.LoadScene(SceneManager.GetActiveScene().name);

    }



    public void KeyVaultRestart()
    {


        pwrBarScript.hasPowerTouched = false;
        gameController.powerUpActivated = false;
        wordsBagScript.hasPLayerSaidGo = false;


        HomeTimeAnim.isOnHomeScreen = true;


        //Save

        saveLoadManager.savePlayer();


        SceneManager.LoadScene(SceneManager.GetActiveScene().name);

    }



	public void RequestInterstitial(){

        string adUnitId = "ca-app-pub-0000000000000000/0000000000";

		// Initialize an InterstitialAd.
        interstitial = new InterstitialAd(adUnitId);

		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		// Load the interstitial with the request.
		interstitial.LoadAd(request);
	}



}
