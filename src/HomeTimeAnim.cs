/*
 * Runs the game's home screen. Each frame, Update reads the saved dictionaries on gameController
 * to relabel and rewire the play and multiplayer buttons, refresh the key-vault badges and show
 * level and credits. Panel handlers open a panel by running the home-tile animators backwards, and
 * closeHomeTiles reverses that. Store buying takes two steps: a touch handler parses price and
 * amount from the item's child Text objects into shared fields, then
 * ExecutePurchaseOnStoreItemClick spends credits or gems from those fields. The static
 * isOnHomeScreen flag picks the branch in several handlers and decides whether Update keeps
 * rewriting the buttons; the play handlers clear it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using Firebase.Auth;
using Firebase.Messaging;
using UnityEngine.UI;


public class HomeTimeAnim : MonoBehaviour {

	/////////////////////////////////////////////////////////////
	///PROPERTIES
	////////////////////////////////////////////////////////////
	///
	public GameObject[] homeTiles;
	public GameObject playBtn;
	public GameObject multiplayerButton;
	public GameObject Ui;
	public GameObject playerLevel;
	public GameObject skillPanel;
	public GameObject store;
	public GameObject _challenge;
	public GameObject inventory;
	public GameObject inventoryBatAmt;
	public GameObject confirmationTxt;
	public GameObject coinsUI;
	public GameObject wordsBagObj;
	public GameObject medals;
	public GameObject medalZoom;
	/// <summary>
	/// Set by onMedalClick and read by onMedalZoomClose for the return position and scale, so a
	/// medal must have been opened before the zoom is closed.
	/// </summary>
	Button lastClickedMedal = null;
	/// <summary>
	/// Resting position of the zoom panel, captured on open and restored after the close animation
	/// so every zoom starts from the same spot.
	/// </summary>
	private Vector3 lastZoomPos;
	public GameObject  keyVault;
	public GameObject  _gameController;
	public GameObject  winstreakBonus;
	public GameObject winStreakBonusPlaceHolder;
	public GameObject goodieBagVault;
	public GameObject resetWarning;
	public GameObject letterBoard;
	public GameObject noMedalsYet;
	public Material[] vaultkeymats;
	public GameObject vaultClose;
	public GameObject keyVaultAttention;
	public GameObject skilltreeAttention;
	public GameObject profilepicture;
	public GameObject socialpane;
	public GameObject multiplayerCost;
	public GameObject _topui2;
	public GameObject _settings;
	public GameObject _movenoball;
	/// <summary>
	/// Signed-in user read by SetProfilePic for the display name.
	/// </summary>
	FirebaseUser cUser;
	public GameObject useTalentPop;
	public GameObject playSlider;
	public static float playSliderValue;
	public GameObject homefitue;
	public GameObject wordbagftue;
	public GameObject skilltreeftue;
	public GameObject getheartwatchad;

	//store

	public GameObject storeCoins;
	public GameObject[] homePlayAndSettings;
	/// <summary>
	/// Pending purchase: written by onStoreItemClick or the buy-with handlers, consumed by
	/// ExecutePurchaseOnStoreItemClick, where the text of itemBuy picks the branch.
	/// </summary>
	string itemBuy;
	int costBuy;
	int amountBuy;
	public GameObject gemShop;
	/// <summary>
	/// Written by SetProfilePic and polled by SetFbPhoto; static, so the values outlive this
	/// component.
	/// </summary>
	public static string currentUName;
	public static WWW currentUphoto;



	/// <summary>
	/// Update rewrites the home buttons only while this is true, and the store, skill-tree and
	/// close handlers branch on it.
	/// </summary>
	public static bool isOnHomeScreen = true;

	public Mesh[] keysMesh;

	public GameObject[] topBtmUis;
	//home pop ups
	public GameObject[] homePops;
	public GameObject facebookChallenge;

	public static bool isChallengeOn=false;
	public  GameObject[] gemShopPrices;
	public  GameObject powerAdPop=null;
	public GameObject wordBagGo;

	public GameObject[] gemShopItemsToIncativate;
	public static float totalMovesFraction=0f;

	public GameObject KeyVaultFull;


	/// <summary>
	/// Currency chosen by the last buy-with click; only the timed-power branches of
	/// ExecutePurchaseOnStoreItemClick read it.
	/// </summary>
	private static bool isBuyWithGem=false;
	public static bool isKeyVaultOpen=false;
	public  static bool hasplayerOpenedSkillTree=false;
	public static bool setUpGameboardOk=false;

	private uint gameVariation;


	public GameObject buywithCoin;
	public GameObject buywithGem;
	/// <summary>
	/// Prices parsed by OnstoreUnlimtedPowerTouch, then shown and staged by the buy-with handlers.
	/// </summary>
	private static int coinCostUnlimitedPower=0;
	private static int gemCostUnlimitedPower=0;
	public GameObject[] gameModes;
	public GameObject bottomPowerBar;
	public GameObject wordbagBottomPanel;
	public GameObject _wordbag;
	/// <summary>
	/// Counter that lets RunOnceInUpdate start the photo coroutine on the first frame only.
	/// </summary>
	private int runOnce=0;
	public GameObject restoreBtn;
	public GameObject fbPop;
	public GameObject multiplayerUi;
	public GameObject closeProfilePhotoTouch;
	public GameObject skipFor2;




	/////////////////////////////////////////////////////////////
	///METHODS
	////////////////////////////////////////////////////////////
	///
	//Initialization
	void Start(){

		// Highlights the button for the stored mode; both handlers write gameModeEasy back, so the
		// stored value is kept.
		if (donotDestroy.gameModeEasy) {
			OnEasyModeTouch();
		} else {
			OnHardModeTouch();
		}


		// When the saved shard count reaches the required count, the profile panel animates and
		// the talent pop-up opens. The activeSelf check skips this if the pop-up is already
		// showing.
		if (gameController.savPowerShard ["current"] >= gameController.savPowerShard ["required"] && !useTalentPop.activeSelf) {
			OnProfilePhotoTouch ();
			useTalentPop.SetActive (true);
		}




	}


	/// <summary>
	/// Waits 10 seconds before each of at most 4 checks for a logged-in social session, so it stops
	/// trying after about 40 seconds. On the first success it downloads the user's picture with the
	/// current access token, then stores it and the display name in the static fields that
	/// SetFbPhoto polls.
	/// </summary>
	public IEnumerator SetProfilePic(){

		var auth = Firebase.Auth.FirebaseAuth.DefaultInstance;

		for(int countTry = 0;countTry<4;countTry++){
			yield return new WaitForSeconds (10f);

			if (Facebook.Unity.FB.IsLoggedIn) { 
				cUser = auth.CurrentUser;

				/// Get user picture

				string photoUrl = "https://graph.facebook.com/"+Facebook.Unity.AccessToken.CurrentAccessToken.UserId+"/picture";
				photoUrl += "?access_token="+Facebook.Unity.AccessToken.CurrentAccessToken.TokenString;

				WWW tempPhoto = new WWW(photoUrl);

				// Yielding the WWW suspends the coroutine until the download finishes.
				yield return tempPhoto;

				HomeTimeAnim.currentUphoto = tempPhoto;

				if (cUser.DisplayName != string.Empty){
					
					// Only the first space-separated word of the display name is kept. An empty
					// name leaves the stored name unchanged.
					if(cUser.DisplayName.Contains(' ')){
						HomeTimeAnim.currentUName = cUser.DisplayName.Split(' ')[0];
					}else{
						HomeTimeAnim.currentUName = cUser.DisplayName;
					}

				}



				//break out of for loop
				countTry = 4;//1
			}
		}

	}

	/// <summary>
	/// Polls every 10 seconds, at most 4 times, for the photo SetProfilePic stores. The first time
	/// it is present, it becomes the profile image's sprite, built over the whole texture with a
	/// bottom-left pivot.
	/// </summary>
	private IEnumerator SetFbPhoto(){
		int cycle = 0;

		while (cycle < 4) {
			if (currentUphoto!=null) {
				profilepicture.GetComponent<Image> ().sprite = Sprite.Create(currentUphoto.texture, new Rect(0, 0, currentUphoto.texture.width, currentUphoto.texture.height), new Vector2(0, 0));
				// Setting cycle to 4 ends the loop after the pending wait, because the increment
				// then makes it 5.
				cycle = 4;
			}
			yield return new WaitForSeconds (10f);
			cycle++;
		}

	}

	/// <summary>
	/// Called every frame from Update; the counter lets it start SetFbPhoto on the first call only.
	/// </summary>
	void RunOnceInUpdate(){
		if (runOnce == 0) {

			StartCoroutine (SetFbPhoto ());


			runOnce++;
		}
	}

	void Update(){
		RunOnceInUpdate ();
		//check if on homeScreen
		if (isOnHomeScreen) {



			// Any banner ad is destroyed on every frame while the home screen shows.
			if (FtueScript.Instance.bannerView!=null) {
				FtueScript.Instance.bannerView.Destroy ();
			}


			// Six keys shows the full badge, one or more the attention badge, and none hides both.
			// The activeSelf tests make a branch act only when its badge is not already in the
			// wanted state.
			if (gameController.savVaultKeys ["total"] == 6 && !KeyVaultFull.activeSelf) {
				KeyVaultFull.SetActive (true);
				keyVaultAttention.SetActive (false);
			} else if (gameController.savVaultKeys ["total"] > 0 && !keyVaultAttention.activeSelf && !KeyVaultFull.activeSelf) {
				keyVaultAttention.SetActive (true);
				KeyVaultFull.SetActive (false);
			} else if (gameController.savVaultKeys ["total"] < 1 && keyVaultAttention.activeSelf) {
				keyVaultAttention.SetActive (false);
				KeyVaultFull.SetActive (false);
			}

			int hearts=gameController.savPlayerStats["hearts"];
			Button playGameButton = playBtn.GetComponent<Button>();

			// With no hearts, the play button opens the watch-ad heart offer instead of starting a
			// round. Listeners are cleared before each add, so rewiring every frame never stacks
			// handlers on one click.
			if (hearts == 0) {
				playBtn.GetComponentInChildren<Text> ().text = "Get Hearts";
				playGameButton.onClick.RemoveAllListeners ();
				playGameButton.onClick.AddListener (onclickPlaybtn);
			} else {
				// Both branches wire PlaySinglePlayer; only the label differs.
				if (isChallengeOn) {
					playGameButton.enabled = true;
					getheartwatchad.SetActive (false);
					playBtn.GetComponentInChildren<Text> ().text = "Play Challenge";
					playGameButton.onClick.RemoveAllListeners ();
					playGameButton.onClick.AddListener (PlaySinglePlayer);
				} else {
					playGameButton.enabled = true;
					getheartwatchad.SetActive (false);
					playBtn.GetComponentInChildren<Text> ().text = "PLAY";
					playGameButton.onClick.RemoveAllListeners ();
					playGameButton.onClick.AddListener (PlaySinglePlayer);
				}
			}

			Button multiButton = multiplayerButton.GetComponent<Button>();
			// Multiplayer needs level 3 and 25 credits. Below level 3 the button has no listener.
			// Below 25 credits it opens the heart offer. Otherwise it starts matchmaking.
			if(gameController.savPlayerStats["level"]<3){
				//level too low
				multiButton.onClick.RemoveAllListeners();
				multiButton.GetComponentInChildren<Text>().text="Reach Level 3 To Play Multiplayer";
				multiButton.GetComponentInChildren<Text>().color = Color.white;
			}else if(gameController.savPlayerStats["credits"]<25){
				//not enough credits
				multiplayerCost.GetComponent<Text>().color=Color.red;
				multiButton.GetComponentInChildren<Text>().text="Not Enough Credits";
				multiButton.onClick.RemoveAllListeners();
				multiButton.onClick.AddListener(onclickPlaybtn);
			}else{
				multiButton.enabled=true;
				multiButton.GetComponentInChildren<Text>().text="Play Multiplayer";
				multiButton.GetComponentInChildren<Text>().color = Color.white;
				multiButton.onClick.RemoveAllListeners();
				multiButton.onClick.AddListener(startmpgame);
			}
		}

		// Level and credits refresh every frame, whether or not the home screen shows.
		playerLevel.GetComponent<Text>().text = gameController.savPlayerStats["level"].ToString();
		coinsUI.GetComponent<Text>().text = gameController.savPlayerStats["credits"].ToString();
	}


	/// <summary>
	/// gameModes[0] is the easy button and gameModes[1] the hard one; the chosen one turns cyan
	/// with white text and the other grey.
	/// </summary>
	public void OnEasyModeTouch(){
		donotDestroy.gameModeEasy = true;
		gameModes [0].GetComponent<Image> ().color = Color.cyan;
		gameModes [0].GetComponentInChildren<Text> ().color = Color.white;

		gameModes [1].GetComponent<Image> ().color = Color.grey;
		gameModes [1].GetComponentInChildren<Text> ().color = Color.grey;

	}

	public void OnHardModeTouch(){
		donotDestroy.gameModeEasy = false;
		gameModes [0].GetComponent<Image> ().color = Color.grey;
		gameModes [1].GetComponent<Image> ().color = Color.cyan;
		gameModes [1].GetComponentInChildren<Text> ().color = Color.white;

		gameModes [0].GetComponentInChildren<Text> ().color = Color.grey;
	}

	/// <summary>
	/// Flips the "play" float on each animator in homePlayAndSettings: from 1 it becomes -1, and
	/// from any other value it becomes 1, so repeated touches alternate.
	/// </summary>
	public void OnProfilePhotoTouch(){

		if (FtueScript.Instance.hometimeFtue2ndTime) {
			Destroy (FtueScript.Instance.hometimeFtue2ndTime);
		}

		PlayAudio.Instance.playAudioInstance (18);

		foreach (GameObject playAndSettings in homePlayAndSettings) {

			Animator anim = playAndSettings.GetComponent<Animator> ();

			float playSpeed = anim.GetFloat ("play");

			float gameSpeed = 1;

			// Flipping away from 1 also hides every home pop-up and the touch catcher that closes
			// the panel.
			if (playSpeed == 1) {
				gameSpeed = -1; 


				foreach(GameObject pops in homePops){
					pops.SetActive (false);

				}

				//close touch close touch
				closeProfilePhotoTouch.SetActive(false);


			}

			anim.SetFloat ("play", gameSpeed);
		}
	}

	//Store

	public void onInventoryIconClick(){

		// Shows the inventory over the opened tiles, with the saved battery count.
		openHomeTiles ();

		inventory.SetActive (true);

		inventoryBatAmt.GetComponent<Text> ().text = gameController.savPlayerInventory["battery"].ToString();

	}

	public void RestoreIosPurchases(){
		// Forwards to IAPmanager. OnGemShopIconClick shows the restore button only on iPhone.
		IAPmanager.Instance.RestorePurchases ();
	}




	public void onINventoryColoseCilck(){

		closeHomeTiles ();
		
		inventory.SetActive (false);
	}

	private void onclickPlaybtn(){
		// Heart offer, wired by Update to both play buttons when the player cannot play.
		getheartwatchad.SetActive (true);
	}

	private void startmpgame(){
		//disable Button to wait for result

		Button multiButton = multiplayerButton.GetComponent<Button>();
		// The button stays disabled until matchmaking reports back. Any room still connected is
		// left before signing in again, with StartMatchMaking as the sign-in callback.
		multiButton.enabled = false;

		if(PlayGamesPlatform.Instance.RealTime.IsRoomConnected()){
			PlayGamesPlatform.Instance.RealTime.LeaveRoom();
		}

		MultiplayerController.Instance.SignIntoPlaygames(MultiplayerController.Instance.StartMatchMaking);
	

		multiButton.GetComponentInChildren<Text>().text="Connecting...";
		multiButton.GetComponentInChildren<Text>().fontSize=40;
		// Clearing isOnHomeScreen stops Update from rewriting this button every frame, so
		// "Connecting..." and the disabled state remain.
		isOnHomeScreen = false;

		// The banner is requested only while no-ads has not been bought.
		if (gameController.savPurchaseDict ["noAd"] == 0) {
			FtueScript.Instance.RequestBanner ();
		}
	}

	private void onclickmultiPlaybtn(){

		socialpane.SetActive(true);
	}



	/// <summary>
	/// Slots 0 and 1 hide once their purchase is saved. Each localized-price key then goes to the
	/// slot of the first substring it contains, tested in the order shown, so a key containing two
	/// of the substrings lands in the earlier slot.
	/// </summary>
	private void SetGemShopLocalPrice(){

		if (gameController.savPurchaseDict["noAd"] > 0) {
			gemShopItemsToIncativate [0].SetActive (false);
		}
		if (gameController.savPurchaseDict["starterPack"] > 0) {
			gemShopItemsToIncativate [1].SetActive (false);
		}

		foreach (string key in gameController.savLocalizedPrice.Keys) {
			if (key.Contains ("Remove Ads")) {
				gemShopPrices [0].GetComponent<Text> ().text = gameController.savLocalizedPrice [key];
			} else if (key.Contains ("Starter")) {
				gemShopPrices [1].GetComponent<Text> ().text = gameController.savLocalizedPrice [key];

			} else if (key.Contains ("3500")) {
				gemShopPrices [2].GetComponent<Text> ().text = gameController.savLocalizedPrice [key];

			} else if (key.Contains ("800")) {
				gemShopPrices [3].GetComponent<Text> ().text = gameController.savLocalizedPrice [key];

			} else if (key.Contains ("150")) {
				gemShopPrices [4].GetComponent<Text> ().text = gameController.savLocalizedPrice [key];

			} else if (key.Contains ("75")) {
				gemShopPrices [5].GetComponent<Text> ().text = gameController.savLocalizedPrice [key];

			}
		}
	}





	/// <summary>
	/// Plays the word-bag animator at speed 1, parks the win-streak bonus at its placeholder and
	/// shows the in-round top UI in place of the play button.
	/// </summary>
	public void playReverseHomeTileAnim(){

		Animator anim = wordsBagObj.GetComponent<Animator> ();

		openHomeTiles ();
		anim.SetInteger ("speed",1);

		winstreakBonus.transform.position = winStreakBonusPlaceHolder.transform.position;
		Ui.SetActive (true);
		_topui2.SetActive(true);
		_movenoball.SetActive(true);
		_settings.SetActive(true);

		playBtn.SetActive (false);


	}

	/// <summary>
	/// Starts a challenge round. It saves the player to the cloud and shows the round UI as
	/// playReverseHomeTileAnim does. Then it sets setUpGameboardOk and leaves the home screen
	/// before the word bag turns on the letter board for the challenge.
	/// </summary>
	public void PlayFbChallenge(){

		saveLoadManager.saveCloudPlayer ();


		PlayAudio.Instance.playAudioInstance (18);

		openHomeTiles ();
		winstreakBonus.transform.position = winStreakBonusPlaceHolder.transform.position;
		Ui.SetActive (true);
		_topui2.SetActive(true);
		_movenoball.SetActive(true);
		_settings.SetActive(true);

		playBtn.SetActive (false);

		setUpGameboardOk=true;
		HomeTimeAnim.isOnHomeScreen = false;

		wordsBagScript initWordBagScript= wordsBagObj.GetComponent<wordsBagScript> ();
		initWordBagScript.OnFbChallengeActiveateLetterBoard ();


		Firebase.Analytics.FirebaseAnalytics.LogEvent ("fb_challenge_play");

	}



	public void PlaySinglePlayer(){
		// One-shot handoff: the reward flag moves to gameController and is cleared, so the key is
		// granted at most once.
		if (FtueScript.readyToGiveRewardKey) {
			gameController.giveRewardKey = true;
			FtueScript.readyToGiveRewardKey = false;
		}
		//lets activate wordbagBottomPanel
		wordbagBottomPanel.SetActive(true);

		saveLoadManager.saveCloudPlayer ();
		PlayAudio.Instance.playAudioInstance (18);

		fbPop.SetActive (false);


		openHomeTiles ();
		wordsBagScript.staticWordBagScript.OnPickAnotherTriviaClick();
		winstreakBonus.transform.position = winStreakBonusPlaceHolder.transform.position;

		bottomPowerBar.SetActive (false);

		_topui2.SetActive(true);
		_movenoball.SetActive(true);
		playBtn.SetActive (false);
		// A single-player round sets up the board here. A multiplayer round hides the lobby panels
		// and sends this player's profile to the opponent instead.
		if (!gameController.isMultiplayerGame) {
			setUpGameboardOk = true;
		} else {
			multiplayerUi.SetActive (false);
			skipFor2.SetActive(false);
			SendMultiplayerProfile ();
		}
		// Clearing isOnHomeScreen stops Update from rewiring the play button during the round.
		HomeTimeAnim.isOnHomeScreen = false;
		FtueScript.Instance.HideHomeplayFtue ();
		FtueScript.Instance.ShowWordbagFtue ();
		//AD BANNER
		if (gameController.savPurchaseDict ["noAd"] == 0) {
			if (gameController.savPlayerStats ["level"] > 1) {
				FtueScript.Instance.RequestBanner ();
			}

			if (gameController.savPlayerStats ["level"] > 2) {
				ResetGameScene.resetGameSceneScript.RequestInterstitial ();
			}
		}

		gameController.gameControllerScript.setUpPowerBar ();


	
		// The trivia animations start last, after the power bar is set up.
		StartCoroutine (wordsBagScript.staticWordBagScript.TriviaAnimations ());

	
	}

	private void SendMultiplayerProfile(){
		
		// Without a social login the plain profile is sent; with one, the fuller profile replaces
		// it.
		byte[] tempdata=gameController.gameControllerScript.serializeAsProfileNoFBClass ();

		if (Facebook.Unity.FB.IsLoggedIn) {
			tempdata = gameController.gameControllerScript.serializeAsProfileClass ();
		}

		bool reliable = true;

		// On iPhone the bytes also go through the native bridge. On every platform they are sent
		// reliably to opponentW over the real-time room.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			UnityIOSBridge.SentMultiplayerMessageToIOs (tempdata);
		}
		PlayGamesPlatform.Instance.RealTime.SendMessage (reliable, gameController.opponentW, tempdata);

	}

	private IEnumerator AppearGoButton(){
		// Shows the Go button 2.5 seconds after the coroutine starts.
		yield return new WaitForSeconds (2.5f);
		wordBagGo.SetActive (true);
	}

	public void onHomeMedalClick(){


		// The "no medals" notice shows when the saved medal collection is empty. The medal panel
		// opens either way.
		if(!gameController.savPlayerMedals.Any()){
			noMedalsYet.SetActive(true);
		}

		if (FtueScript.Instance.hometimeFtue2ndTime) {
			Destroy (FtueScript.Instance.hometimeFtue2ndTime);
		}

		PlayAudio.Instance.playAudioInstance (18);

		// Medals are built before the panel becomes visible.
		gameController.gameControllerScript.setUpMedals();

		openHomeTiles ();

		playBtn.SetActive (false);

		medals.SetActive (true);

		Firebase.Analytics.FirebaseAnalytics.LogEvent ("medals_clicked");

	}

	//keyvault
	public void onHomeKeyHoleClick(){

		// Starts step 0 of the vault tutorial. isKeyVaultOpen stays true until
		// onHomeKeyVaultClose.
		StartCoroutine (FtueScript.Instance.HomeFtueWithKeyVault (0));

		PlayAudio.Instance.playAudioInstance(18);

		openHomeTiles();

		playBtn.SetActive(false);

		keyVault.SetActive(true);

		// setupKeyVault finds the holder with FindGameObjectWithTag, which returns only active
		// objects, so the vault must be activated first.
		setupKeyVault();

		Ui.SetActive(true);

		isKeyVaultOpen = true;

		Firebase.Analytics.FirebaseAnalytics.LogEvent ("keyvault_opened");
	}


		
	/// <summary>
	/// Over 6 keys in total, the common and rare keys are discarded. For example, total 8 with 2
	/// common and 1 rare becomes total 5, with both counts at 0. Any count below 0 then becomes 0.
	/// </summary>
	private void MakeSureTheNumberOfKeysStaysSix(){

		if (gameController.savVaultKeys ["total"] > 6) {
			gameController.savVaultKeys ["total"] = gameController.savVaultKeys ["total"] - (gameController.savVaultKeys ["common"] + gameController.savVaultKeys ["rare"]);
			gameController.savVaultKeys ["common"] = 0;
			gameController.savVaultKeys ["rare"] = 0;
		}

		// Keys are copied with ToList so entries can be assigned during the loop.
		foreach(string key in gameController.savVaultKeys.Keys.ToList()){

			if (gameController.savVaultKeys [key] < 0) {
				gameController.savVaultKeys [key] = 0;
			}
		}
	}

	/// <summary>
	/// Lays the saved keys onto the holder's child objects in a fixed order: common, rare, epic,
	/// legendary, master, skeleton. These use mesh and material index 0 to 5. keyInx carries across
	/// types: 2 common and 1 epic fill children 0 and 1 with index 0 and child 2 with index 2.
	/// </summary>
	public void setupKeyVault(){
		
		GameObject keyHolder = GameObject.FindGameObjectWithTag ("keyholder");

		//GetComponentsInChildren returns the parent's component too

		List<Transform> children = keyHolder.GetComponentsInChildren<Transform> (true).Skip (1).ToList ();//skip cuz we put the root object too

		List<GameObject> allKeys = new List<GameObject> ();

		//convert Transform list to GameObject List
		int keyInx = 0;

		foreach (Transform child in children) {

			allKeys.Add (child.gameObject);

		}




		//setting up 6 keys

			MakeSureTheNumberOfKeysStaysSix ();

			// With no keys, the close control is shown instead.
			if (gameController.savVaultKeys ["total"] > 0) {

				if (gameController.savVaultKeys ["common"] > 0) {

					// The holder needs at least as many key children as the summed counts, since
					// keyInx indexes allKeys directly.
					for (int i = 0; i < gameController.savVaultKeys ["common"]; i++) {
					
						allKeys [keyInx].SetActive (true);

						allKeys [keyInx].GetComponent<MeshFilter> ().mesh = keysMesh [0];

						allKeys [keyInx].GetComponent<MeshRenderer> ().material = vaultkeymats [0];
						keyInx++;
					}
				}
			

				if (gameController.savVaultKeys ["rare"] > 0) {
				
					for (int i = 0; i < gameController.savVaultKeys ["rare"]; i++) {
					
						allKeys [keyInx].SetActive (true);

						allKeys [keyInx].GetComponent<MeshFilter> ().mesh = keysMesh [1];

						allKeys [keyInx].GetComponent<MeshRenderer> ().material = vaultkeymats [1];
						keyInx++;
					}
				}
			

				if (gameController.savVaultKeys ["epic"] > 0) {
				
					for (int i = 0; i < gameController.savVaultKeys ["epic"]; i++) {
					
						allKeys [keyInx].SetActive (true);

						allKeys [keyInx].GetComponent<MeshFilter> ().mesh = keysMesh [2];

						allKeys [keyInx].GetComponent<MeshRenderer> ().material = vaultkeymats [2];
						keyInx++;
					}
				}
			

				if (gameController.savVaultKeys ["legendary"] > 0) {
				
					for (int i = 0; i < gameController.savVaultKeys ["legendary"]; i++) {
					
						allKeys [keyInx].SetActive (true);

						allKeys [keyInx].GetComponent<MeshFilter> ().mesh = keysMesh [3];

						allKeys [keyInx].GetComponent<MeshRenderer> ().material = vaultkeymats [3];
						keyInx++;
					}
				}
			

				if (gameController.savVaultKeys ["master"] > 0) {
				
					for (int i = 0; i < gameController.savVaultKeys ["master"]; i++) {
					
						allKeys [keyInx].SetActive (true);

						allKeys [keyInx].GetComponent<MeshFilter> ().mesh = keysMesh [4];

						allKeys [keyInx].GetComponent<MeshRenderer> ().material = vaultkeymats [4];
						keyInx++;
					}
				}

				if (gameController.savVaultKeys ["skeleton"] > 0) {
				
					for (int i = 0; i < gameController.savVaultKeys ["skeleton"]; i++) {
					
						allKeys [keyInx].SetActive (true);

						allKeys [keyInx].GetComponent<MeshFilter> ().mesh = keysMesh [5];

						allKeys [keyInx].GetComponent<MeshRenderer> ().material = vaultkeymats [5];
						keyInx++;
					}
				}

			} else {
				vaultClose.SetActive (true);
			}
	}

	public void onHomeKeyVaultClose(){
		
		PlayAudio.Instance.playAudioInstance(18);

		// Clears the vault flag, then hands the restart to ResetGameScene.
		isKeyVaultOpen=false;

		ResetGameScene.resetGameSceneScript.KeyVaultRestart ();

	}

	public void onHomeMedalClose(){
		
		PlayAudio.Instance.playAudioInstance(18);
	}

	public void onResetSkillClick(){
		// Opens the reset dialog. Under 2000 credits it shows a 2-second notice in place of the
		// warning. Nothing is spent here.
		GameObject parentObj = resetWarning.transform.parent.gameObject;
		parentObj.SetActive (true);

		if (gameController.savPlayerStats ["credits"] < 2000) {
			StartCoroutine(fadeText (parentObj,"You Don't have 2000 credits"));

			resetWarning.SetActive (false);
		} else {
			resetWarning.SetActive (true);
		}
	}

	/// <summary>
	/// Confirmed reset: every power-bag charge and skill level becomes 0 and reserve shards return
	/// to current. For example, current 2 and reserve 3 become current 5 and reserve 0, and the
	/// required count becomes 1.
	/// </summary>
	public void onResetSkillWarningClick(){

		PlayAudio.Instance.playAudioInstance (18);

		resetWarning.SetActive (false);

		//Return All PowerShards
		foreach(string skill in gameController.savPowerBagCharges.Keys.ToList()){

			gameController.savPowerBagCharges[skill] =0;
		}

		foreach (string skill in gameController.savSkilltree.Keys.ToList()) {
			
			gameController.savSkilltree[skill] = 0;
		}
			
		gameController.savPowerShard ["current"] = gameController.savPowerShard ["reserve"] + gameController.savPowerShard ["current"];
		gameController.savPowerShard ["required"] = 1;

		gameController.savPowerShard ["reserve"] = 0;

	}

	//leaderboard
	public void shwAchUi(){
		// Signs in first, with the achievements UI as the callback.
		MultiplayerController.Instance.SignIntoPlaygames(PlayGamesPlatform.Instance.ShowAchievementsUI);
	}

	public void shwLeaderBrd(){

		if (FtueScript.Instance.hometimeFtue2ndTime) {
			Destroy (FtueScript.Instance.hometimeFtue2ndTime);
		}

		Firebase.Analytics.FirebaseAnalytics.LogEvent ("leaderboard_opened");

		PlayAudio.Instance.playAudioInstance (18);

		// The leaderboard UI opens as the sign-in callback.
		MultiplayerController.Instance.SignIntoPlaygames(PlayGamesPlatform.Instance.ShowLeaderboardUI);
	}

	/// <summary>
	/// Opens the skill panel from three places. In a round before Go, the word bag animates at
	/// speed 2. In a round after Go, the letter board is hidden instead. On the home screen, the
	/// tiles open.
	/// </summary>
	public void playSkillAnim(){

		FtueScript.Instance.ShowSkillTreeFtue();

		if (!HomeTimeAnim.isOnHomeScreen && !wordsBagScript.hasPLayerSaidGo) {
		
			Animator anim = wordsBagObj.GetComponent<Animator> ();

			anim.SetInteger ("speed",2);

		} else if(!HomeTimeAnim.isOnHomeScreen){

		//player can go to skilltree but shall not see the letterboard

			letterBoard.SetActive(false);

		}

		else{

			openHomeTiles ();

		}

		playBtn.SetActive(false);

		skillPanel.SetActive(true);

		hasplayerOpenedSkillTree = true;

		if (FtueScript.Instance.hometimeFtue2ndTime) {
			Destroy (FtueScript.Instance.hometimeFtue2ndTime);
		}
	}


	/// <summary>
	/// Mirrors playSkillAnim: before Go the word bag plays at speed 1, after Go the letter board
	/// returns, and on the home screen the tiles close and play returns.
	/// </summary>
	public void playSkillAnimRev(){

		if (!HomeTimeAnim.isOnHomeScreen && !wordsBagScript.hasPLayerSaidGo) {

		//am i on game field
			Animator	anim = wordsBagObj.GetComponent<Animator> ();

			anim.SetInteger ("speed",1);

		} else if(!HomeTimeAnim.isOnHomeScreen){

			letterBoard.SetActive (true);


		} else {

			FtueScript.Instance.HideSkillTreeFtue ();

			closeHomeTiles ();

			playBtn.SetActive(true);
		}

		skillPanel.SetActive(false);

		hasplayerOpenedSkillTree = false;

	}

	//Show power_purchase Confirmation
	public void OnstoreUnlimtedPowerTouch(GameObject tchedObj){

		// Offers left from an earlier item are hidden first, so a stale button cannot buy this item
		// at the earlier item's price.
		confirmationTxt.transform.GetChild (0).gameObject.SetActive (false);
		buywithCoin.SetActive (false);
		buywithGem.SetActive (false);
		// Owning any timed power blocks buying another; this check runs before any price is
		// parsed.
		List<string> always = new List<string> (){ "1daypower", "7daypower", "30daypower" };

		for (int i = 0; i < always.Count; i++) {
			if (gameController.savPurchaseDict [always [i]] > 0) {
				StartCoroutine (fadeText (confirmationTxt, "You already have an " + always [i] + " power shell"));
				return;
			}
		}



		coinCostUnlimitedPower = 0;
		gemCostUnlimitedPower = 0;

		itemBuy = tchedObj.name;
		// The coin price comes from child 2 and the gem price from child 3; text that is not an
		// integer parses as 0.
		int.TryParse (tchedObj.transform.GetChild(2).GetComponent<Text> ().text, out coinCostUnlimitedPower);
		int.TryParse (tchedObj.transform.GetChild (3).GetComponent<Text> ().text, out gemCostUnlimitedPower);

		// Only an item with a saved count of 0 is offered. For example, coin 500 and gem 20
		// against 300 credits and 25 gems shows only buywithGem.
		if (gameController.savPurchaseDict [tchedObj.name] == 0) {
			// Offer buttons appear when the balance covers the price, and each hides again after 2
			// seconds.
			if (coinCostUnlimitedPower > gameController.savPlayerStats ["credits"] && gemCostUnlimitedPower > gameController.savPurchaseDict ["gems"]) {
				StartCoroutine (fadeText (confirmationTxt, "You don't have required credits or gems"));
			} else if (coinCostUnlimitedPower <= gameController.savPlayerStats ["credits"] && gemCostUnlimitedPower <= gameController.savPurchaseDict ["gems"]) {
				//offer both button
				StartCoroutine (fadeButton (buywithCoin));
				StartCoroutine (fadeButton (buywithGem));
			} else if (coinCostUnlimitedPower <= gameController.savPlayerStats ["credits"]) {
				//offer coin button
				StartCoroutine (fadeButton (buywithCoin));
			} else if (gemCostUnlimitedPower <= gameController.savPurchaseDict ["gems"]) {
				//offer gem button
				StartCoroutine (fadeButton (buywithGem));
			}
		} else {
			StartCoroutine (fadeText (confirmationTxt, "You already have maximum number of that item"));
		}

	}






	public void OnBuyWithCoinClick(){
		
		// Stages one item at the parsed coin price and shows the question with the confirm button
		// for 2 seconds.
		costBuy = coinCostUnlimitedPower;

		amountBuy = 1;

		isBuyWithGem = false;

		string tempStr = "Buy " + itemBuy + " for " + coinCostUnlimitedPower.ToString () + " credits?";

		StartCoroutine (fadeText (confirmationTxt,tempStr));

		StartCoroutine (fadeButton (confirmationTxt.transform.GetChild (0).gameObject));



	}

	public void OnBuyWithGemClick(){

		costBuy = gemCostUnlimitedPower;

		amountBuy = 1;

		// isBuyWithGem makes the confirm handler charge gems instead of credits.
		isBuyWithGem = true;

		string tempStr = "Buy " + itemBuy + " for " + gemCostUnlimitedPower.ToString () + " gems?";

		StartCoroutine (fadeText (confirmationTxt,tempStr));

		StartCoroutine (fadeButton (confirmationTxt.transform.GetChild (0).gameObject));
	}

	public void onStoreItemClick(Button tchedObj){

		PlayAudio.Instance.playAudioInstance (18);
		// As in OnstoreUnlimtedPowerTouch, a stale offer must not buy this item at another's price.
		confirmationTxt.transform.GetChild (0).gameObject.SetActive (false);
		buywithCoin.SetActive (false);
		buywithGem.SetActive (false);
		// Child 0 holds the amount and child 1 the cost. For example, cost 50 with 40 credits
		// gives "Not enough credits!" and the confirm button stays hidden.
		GameObject tempObj = tchedObj.transform.GetChild(0).gameObject;

		GameObject tempObjCost = tchedObj.transform.GetChild(1).gameObject;

		int tempCost=0;

		string itemPicked=string.Empty;
		string tempConfText=string.Empty;

		int.TryParse (tempObjCost.GetComponent<Text> ().text,out tempCost);

		int tempAmt = 0;

		if (tempCost <= gameController.savPlayerStats["credits"]) {

			//kinda ghetto hard coded but work

			int.TryParse (tempObj.GetComponent<Text> ().text, out tempAmt);



			// The item type comes from the button name. The leading space and plural in itemPicked
			// make the result read like "Added 3 Hearts".
			if (tchedObj.name.Contains ("heart")) {
				itemPicked = " Heart";
				if (tempAmt > 1) {
					itemPicked += "s";
				}

				// Hearts are offered only while fewer than 3 are held.
				if (gameController.savPlayerStats ["hearts"] < 3) {
					tempConfText = "Buy " + tempAmt.ToString () + itemPicked + " for " + tempCost.ToString () + " credits?";
					confirmationTxt.transform.GetChild (0).gameObject.SetActive (true);
				} else {
					tempConfText = "You already have maximum number of hearts!";
				}

			} else if (tchedObj.name.Contains ("battery")) {
				itemPicked = " Power Cell";

				if (tempAmt > 1) {
					itemPicked += "s";
				}

				tempConfText = "Buy " + tempAmt.ToString () + itemPicked + " for " + tempCost.ToString () + " credits?";

				confirmationTxt.transform.GetChild (0).gameObject.SetActive (true);



			}
		} else {
			tempConfText="Not enough credits!";
		}
		// The pending fields are written even when no confirm is offered.
		StartCoroutine (fadeText(confirmationTxt,tempConfText));
		costBuy = tempCost;
		itemBuy = itemPicked;
		amountBuy = tempAmt;
	}




	/// <summary>
	/// Matches itemBuy case-sensitively, so "1daypower" does not enter the "Power" branch. Heart
	/// and Power Cell add the amount and charge credits. Each timed power adds one battery, adds
	/// amountBuy to its count, records the time and charges gems or credits according to
	/// isBuyWithGem.
	/// </summary>
	public void ExecutePurchaseOnStoreItemClick(){

		PlayAudio.Instance.playAudioInstance (18);
		string tempConfText = string.Empty;
		//hearts
		if (itemBuy.Contains ("Heart")) {
			gameController.savPlayerStats ["hearts"] = gameController.savPlayerStats ["hearts"] + amountBuy;
			tempConfText= "Added " + amountBuy.ToString () + itemBuy;
			confirmationTxt.transform.GetChild (0).gameObject.SetActive (false);
			gameController.savPlayerStats ["credits"] = gameController.savPlayerStats ["credits"] - costBuy;
		} else

		//centralPower
		if (itemBuy.Contains ("Power")) {
			gameController.savPlayerInventory["battery"] = gameController.savPlayerInventory["battery"] + amountBuy;
			tempConfText = "Added " + amountBuy.ToString () +  itemBuy;
			confirmationTxt.transform.GetChild (0).gameObject.SetActive (false);
			gameController.savPlayerStats ["credits"] = gameController.savPlayerStats ["credits"] - costBuy;
		} else

		//unlimited power
		if (itemBuy.Contains ("1daypower")) {
			//set timer for purchase
			gameController.savPlayerInventory["battery"] = gameController.savPlayerInventory["battery"] + 1;

			gameController.savPurchaseDict["1daypower"]=gameController.savPurchaseDict["1daypower"] + amountBuy;
			// Stamps the local time as 12 digits: year, month, day, hour, minute.
			gameController.savTimers["1daypower"] = System.DateTime.Now.ToString("yyyyMMddHHmm");
			tempConfText = "Added " + amountBuy.ToString () +  itemBuy;
			confirmationTxt.transform.GetChild (0).gameObject.SetActive (false);
			if (isBuyWithGem) {
				gameController.savPurchaseDict ["gems"] = gameController.savPurchaseDict ["gems"] - costBuy;
			} else {
				gameController.savPlayerStats ["credits"] = gameController.savPlayerStats ["credits"] - costBuy;
			}
			Debug.Log ("gameController.savPurchaseDict idpower: " + gameController.savPurchaseDict ["1daypower"]);
		} else if(itemBuy.Contains ("7daypower")){

			gameController.savPlayerInventory["battery"] = gameController.savPlayerInventory["battery"] + 1;
			gameController.savPurchaseDict["7daypower"]=gameController.savPurchaseDict["7daypower"] + amountBuy;
			gameController.savTimers["7daypower"] = System.DateTime.Now.ToString("yyyyMMddHHmm");
			tempConfText = "Added " + amountBuy.ToString () + itemBuy;
			confirmationTxt.transform.GetChild (0).gameObject.SetActive (false);
			if (isBuyWithGem) {
				gameController.savPurchaseDict ["gems"] = gameController.savPurchaseDict ["gems"] - costBuy;
			} else {
				gameController.savPlayerStats ["credits"] = gameController.savPlayerStats ["credits"] - costBuy;
			}
		}else if(itemBuy.Contains ("30daypower")){
			
			gameController.savPlayerInventory["battery"] = gameController.savPlayerInventory["battery"] + 1;
			gameController.savPurchaseDict["30daypower"]=gameController.savPurchaseDict["30daypower"] + amountBuy;
			gameController.savTimers["30daypower"] = System.DateTime.Now.ToString("yyyyMMddHHmm");
			tempConfText = "Added " + amountBuy.ToString () +  itemBuy;
			confirmationTxt.transform.GetChild (0).gameObject.SetActive (false);
			if (isBuyWithGem) {
				gameController.savPurchaseDict ["gems"] = gameController.savPurchaseDict ["gems"] - costBuy;
			} else {
				gameController.savPlayerStats ["credits"] = gameController.savPlayerStats ["credits"] - costBuy;
			}
		}


		//incase we somehow got negative
		if(gameController.savPlayerStats ["credits"]<0){
			gameController.savPlayerStats ["credits"]=0;
		}

		if(gameController.savPurchaseDict ["gems"]<0){
			gameController.savPurchaseDict ["gems"]=0;
		}

		StartCoroutine (fadeText(confirmationTxt,tempConfText));


		// The UI is refreshed after the saved values change.
		gameController.refreshUiScript.refreshAllUi();

	}

	/// <summary>
	/// Shows the text for 2 seconds, then hides the object; overlapping calls on one object may run
	/// together.
	/// </summary>
	public IEnumerator fadeText(GameObject textObj,string confText){

		textObj.SetActive(true);


		textObj.GetComponent<Text>().text = confText;

		yield return new WaitForSeconds (2);

		textObj.SetActive (false);
	}

	/// <summary>
	/// Same timing as fadeText, for a button.
	/// </summary>
	public IEnumerator fadeButton(GameObject buttonObj){
		buttonObj.SetActive (true);

		yield return new WaitForSeconds (2);

		buttonObj.SetActive (false);
	}


	public void TakeScreenShot(){
		Debug.Log ("clicked");
		Debug.Log ("taking screenshot");
		// The second argument asks for 4 times the screen resolution.
		ScreenCapture.CaptureScreenshot ("Assets/ScreenShots/Screenshot.png", 4);

	}

	public void onStoreCloseClick(){

		PlayAudio.Instance.playAudioInstance (18);

		// On the home screen the tiles close. In a round after Go, the letter board and the top
		// and bottom UI return if hidden. In a round before Go, the word bag plays back at speed
		// 1.
		if (isOnHomeScreen) {
		
			closeHomeTiles ();
		}

		if (!letterBoard.activeSelf && wordsBagScript.hasPLayerSaidGo) {

			letterBoard.SetActive(true);

			foreach (GameObject uiObj in topBtmUis) {
				uiObj.SetActive (true);
			}
			
		}

		//if you havent gotten he go
		if (!wordsBagScript.hasPLayerSaidGo && !isOnHomeScreen) {
			Animator anim = wordsBagObj.GetComponent<Animator>();
			anim.SetInteger ("speed", 1); // reverse

			foreach (GameObject uiObj in topBtmUis) {
				uiObj.SetActive(true);
			}
		}


		store.SetActive(false);
		playBtn.SetActive(true);
		gameController gameControllerComp = _gameController.GetComponent<gameController> ();
		gameControllerComp.setUpPowerBar ();

		gameController.refreshUiScript.refreshAllUi();
		gameControllerComp.setUpPowerBar ();
	}



	public void BuyNoAd(){
		// Each Buy method forwards to IAPmanager.
		IAPmanager.Instance.BuyNoAd ();
	}

	public void BuyStarterPack(){
		IAPmanager.Instance.BuyStarterPack ();
	}

	public void BuyGems3500(){
		IAPmanager.Instance.Buy3500Gems ();
	}

	public void BuyGems800(){
		IAPmanager.Instance.Buy800Gems ();
	}

	public void BuyGems150(){
		IAPmanager.Instance.Buy150Gems ();
	}

	public void BuyGems75(){
		IAPmanager.Instance.Buy75Gems ();
	}
	public void OnGemShopClose(){
		PlayAudio.Instance.playAudioInstance(18);

		closeHomeTiles ();

		restoreBtn.SetActive (false);
		gemShop.SetActive (false);
		playBtn.SetActive (true);

		//refresh all ui
		gameController.refreshUiScript.refreshAllUi();
	}


	public void OnGemShopIconClick(){
		if (FtueScript.Instance.hometimeFtue2ndTime) {
			Destroy (FtueScript.Instance.hometimeFtue2ndTime);
		}

		Firebase.Analytics.FirebaseAnalytics.LogEvent ("gemshop_opened");

		PlayAudio.Instance.playAudioInstance(18);

		openHomeTiles ();
		playBtn.SetActive (false);

		gemShop.SetActive (true);
		// The restore button appears only on iPhone.
		restoreBtn.SetActive (Application.platform == RuntimePlatform.IPhonePlayer);

		//set local Price
		SetGemShopLocalPrice();
	}

	public void OpenMultiPlayerUi(){

		openHomeTiles ();

		// Without a social login the social pane opens; with one, the multiplayer UI and its
		// pop-up open.
		if (!Facebook.Unity.FB.IsLoggedIn) {
			socialpane.SetActive (true);
		} else {
			multiplayerUi.SetActive (true);
			fbPop.SetActive (true);
		}

	}

	public void LaterFbPLayNow(){
		// Opens the same panels as a logged-in OpenMultiPlayerUi, without checking the login.
		multiplayerUi.SetActive (true);
		fbPop.SetActive (true);
	}

	public void CloseMultiPlayerUi(){
		closeHomeTiles ();
		multiplayerUi.SetActive (false);
	}


	public void onStoreIconClick(){

		PlayAudio.Instance.playAudioInstance (18);
		if (FtueScript.Instance.hometimeFtue2ndTime) {
			Destroy (FtueScript.Instance.hometimeFtue2ndTime);
		}

		powerAdPop.SetActive (false);

		openHomeTiles ();
		playBtn.SetActive (false);



		store.SetActive (true);

		Firebase.Analytics.FirebaseAnalytics.LogEvent ("store_opened");
	}





	//Generic methods
	public void openHomeTiles(){

		foreach(GameObject tileImg in homeTiles){
			Animator anim = tileImg.GetComponent<Animator>();
			// Speed -1 plays each tile animator backwards to reveal a panel; closeHomeTiles sets 1
			// to play it forwards again.
			anim.SetFloat("speed",-1);
		}
	}


	public void closeHomeTiles(){
		PlayAudio.Instance.playAudioInstance(11);
		
		foreach(GameObject tileImg in homeTiles){
			Animator anim = tileImg.GetComponent<Animator>();


			anim.SetFloat("speed",1);
		}
	}

	public void onMedalClick(Button medal) {
		medalZoom.SetActive(true);

		Vector3 medalPos = medal.transform.position;

		lastClickedMedal = medal;

		Vector3 zoomPos = medalZoom.transform.position;
		lastZoomPos = zoomPos;

		Vector3 medalScale = medal.transform.localScale;

		Vector3 targetScale = new Vector3 (4, 4, 1);

		// Copies the medal's sprite, then animates from the medal's position and scale to the zoom
		// panel's position at 4 times scale.
		medalZoom.GetComponent<Image>().sprite=medal.GetComponent<Image>().sprite;
		//moves to medal zoom field linearly
		StartCoroutine(MoveZoomMedalToPosition(medalPos, zoomPos, medalScale, targetScale,0));

	}

	public void onMedalZoomClose(Button medal) {


		Vector3 medalPos = lastClickedMedal.transform.position;

		Vector3 zoomPos = medalZoom.transform.position;
		Vector3 medalScale = lastClickedMedal.transform.localScale;

		Vector3 targetScale = new Vector3 (4, 4, 1);

		// Reverses the open animation; active 1 makes the coroutine hide the panel at the end.
		StartCoroutine(MoveZoomMedalToPosition(zoomPos, medalPos, targetScale, medalScale,1));

		lastClickedMedal = null;
	}



	IEnumerator MoveZoomMedalToPosition(Vector3 medalPos, Vector3 zoomPos, Vector3 medalScale, Vector3 targetScale,int active) {
		float t = 0;
		while (t < 1) {
			// Dividing by 0.5 makes the move last about half a second, for example 30 frames at 60
			// fps. Lerp clamps t above 1, so the last frame lands exactly on the target.
			t += Time.deltaTime / 0.5f; // seconds travel time

			medalZoom.transform.position = Vector3.Lerp(medalPos, zoomPos, t); 
			medalZoom.transform.localScale = Vector3.Lerp (medalScale, targetScale, t);
			yield return null;

		}

		// A closing run puts the panel back at lastZoomPos and hides it.
		if (active > 0) {
			medalZoom.transform.position=lastZoomPos;
			medalZoom.SetActive(false);
		}
	}


}
