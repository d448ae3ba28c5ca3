/*
 * Lets the player pick a power from the power bar, drop it on an empty board slot, and then pay
 * for it with a battery. A power button calls onPowerTouch to raise hasPowerTouched. While
 * wordsBagScript.hasPLayerSaidGo is set, Update polls OnPowerBarPowerTouch each frame, and
 * touchedGameObject turns a finished first touch into the object under it, making any 'pwrbarlock'
 * object the selected power. Applying a power hands the effect to gameController, then
 * ControlBatteryUse decides the cost. The static hasPowerTouched and
 * gameController.powerUpActivated are shared with ResetGameScene, which clears both on restart.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;


public class pwrBarScript : MonoBehaviour {


	private GameObject touchedPower;
	private GameObject touchedEmptyTile;
	public static bool hasPowerTouched = false;
	public GameObject _gameController;

	public GameObject[] pwrBarObjects;
	public GameObject powerDescription;
	public GameObject _homeprofile;
	public GameObject adPopObj;
	private Coroutine descriptionFade;

	void Update(){
		// Bar colliders stay off while a power effect is active, so no second power can be picked;
		// once powerUpActivated is false again, they are re-enabled on the next frame.
		if (gameController.powerUpActivated) {

			foreach(GameObject powaObj in pwrBarObjects){
				powaObj.GetComponent<BoxCollider2D> ().enabled = false;
			}
		}
		else if(!gameController.powerUpActivated) {
			foreach(GameObject powaObj in pwrBarObjects){
                powaObj.GetComponent<BoxCollider2D>().enabled = true;


			}
		
		}

		if(wordsBagScript.hasPLayerSaidGo){
			OnPowerBarPowerTouch ();
		}
	}





	void OnPowerBarPowerTouch(){
		if(hasPowerTouched){
			touchedEmptyTile = touchedGameObject ();
			if (touchedEmptyTile != null){
				// A drop needs both a selected power and an 'emptySlot' target. A second
				// 'pwrbarlock' touch only changes the selection through touchedGameObject, and any
				// other tag cancels it.
				if (touchedEmptyTile.tag == "emptySlot" && touchedPower != null) {
                    PlayAudio.Instance.playAudioInstance(10);//Power used
                    string pName = touchedPower.GetComponent<Image>().sprite.name;
					GameObject touchedTile = touchedEmptyTile.transform.GetChild (0).gameObject;
					GameObject pwrFx = touchedEmptyTile.transform.GetChild (1).gameObject;
					var noiseCheck = pwrFx.GetComponent<ParticleSystem> ().noise;

					// Child 0 of a slot is its tile and child 1 its effect. The power applies only
					// while the tile is inactive; otherwise the selection is dropped without cost.
					if (!touchedTile.activeSelf) {

                        
                        gameController.gameControllerScript.PowerUpActivatedCollision(pName);



                        if (pName == "extratile") {
							gameController.gameControllerScript.ExtraTileActivate();
						} else if (pName == "extraintellect") {
							gameController.gameControllerScript.ExtraIntellectActivate();
						}else if (pName == "powerexchange") {
							gameController.gameControllerScript.PowerExchangeActivate();
						}else if (pName == "powerfree") {

                        }
                        else if (pName == "powerswap") {

							gameController.gameControllerScript.ActivatePowerHungry();

						} else {

                            touchedTile.name = pName;
							touchedTile.SetActive (false);
							pwrFx.SetActive (true);
							noiseCheck.enabled = false;

							touchedEmptyTile = null;
							gameController.powerUpActivated = true;
						
						}


						ControlBatteryUse();
						gameController.gameControllerScript.setUpPowerBar ();
						hasPowerTouched = false;


                        
				        FtueScript.Instance.FtuePowerBarHandAnimation();
                        touchedPower.transform.GetChild(2).gameObject.SetActive(false);
						touchedPower = null;
					
					} else {

						hasPowerTouched = false;
                        touchedPower.transform.GetChild(2).gameObject.SetActive(false);
                        touchedPower = null;
					
					}


				}else if(touchedEmptyTile.tag == "pwrbarlock"){

				} else if(touchedEmptyTile.tag != "emptySlot"){

					hasPowerTouched = false;
                    touchedPower.transform.GetChild(2).gameObject.SetActive(false);
                }
					

			}
		}
	}


	public void DisplayPowerUPDetailsOnTOuch(){
		string powerName = string.Empty;
		GameObject touchedTile = touchedGameObject ();
		Dictionary<string,string> powerSummary = new Dictionary<string,string>(){
			{"longswap","|Long Swap|\n Activate to move any letter to the 'highlighted' tile"},
			{"unravel","|Reveal|\nActivate to reveal the correct letter at the 'touched' position"},
			{"switch","|Switch|\nActivate to swap adjacent letters"},
			{"extraintellect","|Extra Move|\nGive yourself an extra move"},
			{"extratile","|Extra Tile|\nActivate: Give yourself and extra empty tile, lasts 10 seconds"},
			{"powerfree","|Free Power|\nActivate: Your next power-up use is free"},
			{"powerexchange","|Power Exchange|\nExchange your current power/Get a chance to duplicate it"},
			{"powerswap","|Power Hungry|\nActivate - Any power you used is immediately replaced, lasts 5 seconds"},
		};


		if (touchedTile != null && touchedTile.tag == "emptySlot") {
			GameObject pBar = touchedTile.transform.GetChild (0).gameObject;

			if (pBar.activeSelf) {
				powerName = pBar.GetComponent<SpriteRenderer> ().sprite.name;
			}
		}


		// Describes the bar power just selected by touchedGameObject. An empty name, or one
		// missing from powerSummary, shows nothing.
		if (touchedTile != null && touchedTile.tag != "emptySlot" && touchedPower!=null) {
			powerName = touchedPower.GetComponent<Image> ().sprite.name;
		
		}

		if (powerSummary.ContainsKey (powerName)) {
            FtueScript.Instance.FtuePowerBarHandAnimation();
            // Stops only the earlier description fade, so one runs and a pending setAnimInt reset
            // still puts the lock animators back.
            if (descriptionFade != null) {
                StopCoroutine (descriptionFade);
            }
			descriptionFade = StartCoroutine(gameController.homeTimeAnimScript.fadeText (powerDescription, powerSummary [powerName]));

		}
	}

	void ControlBatteryUse(){
		List< string> powerBagList = new List<string>(){ "1daypower","7daypower","30daypower"};

		if (gameController.isMultiplayerGame) {
			return;
		}



		// Child 0 of a bar power marks a free use. The marker is cleared on every bar power, so a
		// free use is spent even when a power bag below would make the use free anyway.
		bool isFreeUse = touchedPower.transform.GetChild (0).gameObject.activeSelf;
		if (touchedPower.transform.GetChild (0).gameObject.activeSelf ) {
			for (int i = 0; i < pwrBarObjects.Length; i++) {
				pwrBarObjects [i].transform.GetChild (0).gameObject.SetActive (false);
			}
		}



		// Any of the three bag keys above 0 makes the use cost nothing. Otherwise, for example, 3
		// batteries and no free marker leave 2 and mark the quest flag, while 0 batteries means
		// nothing is charged.
		for (int i = 0; i < powerBagList.Count; i++) {

			if (gameController.savPurchaseDict[powerBagList[i]] > 0) {

				return;

			}

		}

		if (isFreeUse) {
			for (int i = 0; i < pwrBarObjects.Length; i++) {
                pwrBarObjects [i].transform.GetChild (0).gameObject.SetActive (false);
			}
		}else if (gameController.savPlayerInventory ["battery"] > 0) {
			gameController.savPlayerInventory ["battery"] -= 1;
			SetUpQuest.hasPowerUsed = true;

		}
	}


	public void onLockClick(string message){
		
		touchedEmptyTile = touchedGameObject ();
		if (touchedEmptyTile != null) {
			gameObject.GetComponent<Text> ().text = message;
			Animator popMesAni = gameObject.GetComponent<Animator> ();
			Animator lockAnim = touchedEmptyTile.GetComponent<Animator> ();

			StartCoroutine (setAnimInt (popMesAni, lockAnim));
		}
	}

    public void onPowerTouch(){
        hasPowerTouched = true;
        DisplayPowerUPDetailsOnTOuch();

    }



	/// <summary>
	/// Holds both animators' 'start' value at 1 for one second, then sets it back to 0.
	/// </summary>
	IEnumerator setAnimInt(Animator popMesAni, Animator lockAnim){
		popMesAni.SetInteger("start",1);
		lockAnim.SetInteger("start",1);
		yield return new WaitForSeconds(1f);
		popMesAni.SetInteger("start",0);
		lockAnim.SetInteger("start",0);
	}
		

	GameObject touchedGameObject(){
		// Only the first touch counts, and only in the frame it ends; every other frame returns
		// null, so callers act once per tap.
		if (Input.touchCount > 0) {
			Touch theTouch = Input.GetTouch (0);
			if (theTouch.phase == TouchPhase.Ended) {
				Ray wp = Camera.main.ScreenPointToRay (theTouch.position);
                RaycastHit2D hit = Physics2D.GetRayIntersection(wp, 1000);

                if (hit) {
					// Selecting a new power hides child 2, the selection marker, on the previous
					// one and shows it on the new one.
					if (hit.collider.gameObject.tag == "pwrbarlock"){

                        if (touchedPower)
                        {

                            touchedPower.transform.GetChild(2).gameObject.SetActive(false);
                        }


                        PlayAudio.Instance.playAudioInstance(18);

                        touchedPower = hit.collider.gameObject;
                        touchedPower.transform.GetChild(2).gameObject.SetActive(true);
                    }

                    return hit.collider.gameObject;
                }
            }
        }


        return null;
		
	}

}
