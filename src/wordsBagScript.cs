/*
 * Drives the word-bag screen shown before play. It types the trivia text out character by
 * character, then on the player's go hides the bag panel, shows the letter board and power bar,
 * and sets the static hasPLayerSaidGo flag. It also fills an opponent card, either from a
 * deserialized profile whose photo is fetched asynchronously or from a random name and a given
 * level. The pick-another-trivia button is rewired on each OnPickAnotherTriviaClick call:
 * logged-in players get the deduct-and-restart handler, and others get the login pop-up. Start
 * publishes the component in a static field for other scripts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.IO;
using System.Linq;
using UnityEngine.Networking;
using UnityEngine.SocialPlatforms;
using UnityEngine.Purchasing;




public class wordsBagScript : MonoBehaviour {



	public GameObject wordsBagObj ;
	public GameObject secondLookObj ;
	public GameObject letterBoard;

    public GameObject NoOfMoves;
    public GameObject _gamecontroller;
    public GameObject adPopObj;

    public GameObject bottomPowerBar;
    public GameObject wordbagBottomPanel;
    public GameObject facebookPop;
    public GameObject pickAnotherTriviaBUtton;
    public GameObject botombarCreditText;
    public GameObject triviaText;
    public GameObject wordbagGo;
    public GameObject[] opponentProfile;
    /// <summary>
    /// Assigned in Start, so it stays null until this component has started.
    /// </summary>
    public static wordsBagScript staticWordBagScript;
    /// <summary>
    /// Set to true by goWordsBag and OnFbChallengeActiveateLetterBoard; nothing in this class sets
    /// it back to false.
    /// </summary>
    public static bool hasPLayerSaidGo = false;
    /// <summary>
    /// Set to true by PickAnotherTriviaDeleGate just before the restart call; this class never
    /// clears it.
    /// </summary>
    public static bool pickAnotherTrivia=  false;


    // Use this for initialization
    void Start () {
		secondLookObj.SetActive(false);
        staticWordBagScript = gameObject.GetComponent<wordsBagScript>();
    }

	public void goWordsBag()
	{
        if (gameController.isMultiplayerGame)
        {
            // Element 3 acts as the card's root, while elements 0 to 2 are the photo Image, the
            // name Text and the level Text that the setters below fill in.
            opponentProfile[3].SetActive(true);
        }
        FtueScript.Instance.ShowFtuePowerBar();
        FtueScript.Instance.HideWordbagFtue();
        FtueScript.Instance.ShowLbNoPowerFtue();

        bottomPowerBar.SetActive(true);
		Animator myLetterBoardAni = wordsBagObj.GetComponent<Animator> ();
		// The bag's animator gets speed 2 here, whereas TriviaAnimations and onSeconldLookClick
		// set it to 1.
		myLetterBoardAni.SetInteger ("speed", 2);
        letterBoard.SetActive(true);
        wordbagBottomPanel.SetActive(false);
        hasPLayerSaidGo = true;

        PlayAudio.Instance.playAudioInstance(17);
	}
    private void FbLoginPopDelegate()
    {
        facebookPop.SetActive(true);
    }
    public void SetOpponentProfile(serializableProfileCalss deserialzedProfile)
    {
        // The card root is enabled while its children are written and disabled again before
        // returning. The photo coroutine keeps running regardless, because it is started on this
        // component and not on the card.
        opponentProfile[3].SetActive(true);
        StartCoroutine(SetOpponentPhoto(deserialzedProfile.userId, deserialzedProfile.userToken));
        opponentProfile[1].GetComponent<Text>().text = deserialzedProfile.userName;
        opponentProfile[2].GetComponent<Text>().text = "LEVEL " + deserialzedProfile.playerLevel;
        opponentProfile[3].SetActive(false);
       

    }
    public void SetOpponentNonFbProfile(string level)
    {
        string[] names = new string[] { "Sam", "Jim", "Raj", "Toby", "Matt", "George" };
        opponentProfile[3].SetActive(true);
        // Random.Range with int arguments excludes the maximum, so the result is 0 to 5 and any of
        // the six names can be picked.
        opponentProfile[1].GetComponent<Text>().text = names.ElementAt(UnityEngine.Random.Range(0, names.Length)); 
        opponentProfile[2].GetComponent<Text>().text = "LEVEL " + level;
        opponentProfile[3].SetActive(false);


    }
    IEnumerator SetOpponentPhoto(string userId, string token)
    {
        string photo_url = "https://graph.facebook.com/" + userId + "/picture";
        photo_url = photo_url + "?access_token=" + token;

        WWW _photo = new WWW(photo_url);
        yield return _photo;

        // Once the download finishes, its texture becomes a sprite covering the whole image, with
        // the pivot at the bottom-left corner (0,0).
        opponentProfile[0].GetComponent<Image>().sprite = Sprite.Create(_photo.texture, new Rect(0, 0, _photo.texture.width, _photo.texture.height), new Vector2(0, 0));
    }

    public IEnumerator TriviaAnimations()
    {
        yield return new WaitForSeconds(1.0f);

        wordsBagObj.SetActive(true);
        Animator wordsBagAni = wordsBagObj.GetComponent<Animator>();
        wordsBagAni.SetInteger("speed", 1);

        yield return new WaitForSeconds(0.5f);

        char[] triviaWords = triviaText.GetComponent<Text>().text.ToCharArray();
        // Text longer than 34 characters switches to top-left alignment; shorter text keeps
        // whatever alignment the component already had.
        if (triviaWords.Count() > 34)
        {
            triviaText.GetComponent<Text>().alignment = TextAnchor.UpperLeft;
        }
        triviaText.GetComponent<Text>().text = string.Empty;
        PlayAudio.Instance.playAudioInstance(4);
        // One character is appended every 0.05 s, so a 40-character line takes about 2 s to type
        // out. The go button appears only after the last character.
        for (int i = 0; i < triviaWords.Count(); i++)
        {
            triviaText.GetComponent<Text>().text += triviaWords[i];
            yield return new WaitForSeconds(0.05f);
        }
        wordbagGo.SetActive(true);
    }

	//Restart the game
	public void PickAnotherTriviaDeleGate()
	{
        pickAnotherTrivia = true;
		// Players who are not logged in pay 10 credits and logged-in players pay 2, deducted from
		// the shared stats before the scene restarts.
		if (!FB.IsLoggedIn) {
			gameController.savPlayerStats ["credits"] -= 10;
		} else {
			gameController.savPlayerStats ["credits"] -= 2;
		}

        ResetGameScene.resetGameSceneScript.WordBagRestartGame();

	}

    public void OnPickAnotherTriviaClick()
    {
        // Earlier listeners go first, so repeated calls still make one click run one handler.
        pickAnotherTriviaBUtton.GetComponent<Button>().onClick.RemoveAllListeners();
        // Only logged-in players get the paid restart and see its cost of 2; everyone else is sent
        // to the login pop-up instead.
        if (FB.IsLoggedIn)
        {
            pickAnotherTriviaBUtton.GetComponent<Button>().onClick.AddListener(delegate { PickAnotherTriviaDeleGate(); });
            botombarCreditText.GetComponent<Text>().text = "2";
        }
        else
        {
           

            pickAnotherTriviaBUtton.GetComponent<Button>().onClick.AddListener(delegate { FbLoginPopDelegate(); });
        }
        
        
    }
    public void OnFbChallengeActiveateLetterBoard()
    {
        FtueScript.Instance.ShowFtuePowerBar();
        FtueScript.Instance.HideWordbagFtue();
        FtueScript.Instance.ShowLbNoPowerFtue();

        letterBoard.SetActive(true);
        hasPLayerSaidGo = true;
        Animator myLetterBoardAni = letterBoard.GetComponent<Animator>();
        myLetterBoardAni.SetInteger("speed", 1);

        PlayAudio.Instance.playAudioInstance(17);
    }
    public void onSeconldLookClick()
    {
        // The letter board is hidden by disabling its renderers rather than its GameObject, so its
        // scripts and animator keep running.
        Renderer[] Renderers = letterBoard.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in Renderers)
        {
            r.enabled = false;
        }
        Animator myLetterBoardAni = wordsBagObj.GetComponent<Animator>();
        myLetterBoardAni.SetInteger("speed", 1);
        secondLookObj.SetActive (false);
		// A second look costs one move, and the moves label is then rewritten from the shared
		// count.
		gameController.totalMoves -=1;
        NoOfMoves.GetComponent<Text>().text = (gameController.totalMoves).ToString();
	}
}
