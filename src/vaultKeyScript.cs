/*
 * Lets the player buy and open vault keys on the home screen and turns opened keys into random
 * rewards. While the key vault is open, Update raycasts the first touch each frame. A store key
 * shows its loot and price through ShowKeyDetails, after which OnKeyBuyClick can buy it. A vault
 * key is remembered in the static vaultKey, and SetBagActive then spends it. Each of the three
 * reward cards calls OnRewardCardTouch, which rolls amounts with onVaultKeyTurn and picks an item
 * with shuffledItem. After the third card, RemoveItemCards resets the cards and destroys the key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class vaultKeyScript : MonoBehaviour {

	public GameObject goodieBagVault;
	public GameObject homeProfile;
	public GameObject[] goodies;
	public GameObject _gamecontroller;

	// To be used in calculating shuffled item drops
	static int[] itemFractions;
	

	public GameObject[] resources;
	public GameObject vaultDone;
	public Sprite[] itemSprites;
	/// <summary>
	/// Number of reward cards revealed in the current opening; reaching 3 triggers RemoveItemCards,
	/// which sets it back to 0.
	/// </summary>
	static int itemCardsTurned;

	//To be used in calculating reward amounts
	public static int radomCoinAmt = 0;
	/// <summary>
	/// Amounts rolled per key tier by onVaultKeyTurn; gemAmt is only assigned for tiers whose gem
	/// weight is above zero.
	/// </summary>
	static int coinAmt;
	static int batteryAmt;
	static int gemAmt;

	public GameObject confirmationTxt;

	// Key object being touched in the store or vault
	static GameObject keyOb;
	static string keyObMatName;
	/// <summary>
	/// Price set by ShowKeyDetails; if the material name matches no tier, the previous key's price
	/// is kept.
	/// </summary>
	static int keyCost;

	// a variable that holds the vault key object touched
	static GameObject vaultKey;

	public GameObject[] vaultKeys;

	// Use this for initialization
	void Start () {
		// Child 1 of each resource panel holds its count text: index 0 shows the stored key total
		// and index 2 shows credits.
		resources[0].transform.GetChild(1).gameObject.GetComponent<Text>().text = gameController.savVaultKeys["total"].ToString();
        resources[2].transform.GetChild(1).gameObject.GetComponent<Text>().text = gameController.savPlayerStats["credits"].ToString();
	}

	void Update()
	{
		OnVaultKeyTouch();
	}

	void OnVaultKeyTouch()
	{
		//key vault is open
		if(HomeTimeAnim.isKeyVaultOpen)
		{
			if(Input.touchCount > 0)
			{
				Touch touch = Input.GetTouch(0);
				Ray touchray = Camera.main.ScreenPointToRay(touch.position); 

				// Only 2D colliders within 1000 units along the touch ray are hit.
				RaycastHit2D raycasthit = Physics2D.GetRayIntersection(touchray, 1000f);

				if(touch.phase == TouchPhase.Began)
				{
					if(raycasthit)
					{
						GameObject key = raycasthit.collider.gameObject;

						if(key.tag == "vaultkey")
						{
							// Tutorial step 1 runs as soon as a vault key is picked.
							StartCoroutine(FtueScript.Instance.HomeFtueWithKeyVault(1));
							vaultKey = key;
							PlayAudio.Instance.playAudioInstance(5);
							Animator anim = key.GetComponent<Animator>();
							anim.SetInteger("touch",1);

							// Keys are told apart by GameObject name, so only the touched key
							// stays visible; any key sharing its name would stay visible too.
							foreach(GameObject vkey in vaultKeys)
							{
								if(vkey != null)
								{
									if(vaultKey.name != vkey.name)
									{
										vkey.SetActive(false);
									}
								}
							}
						}

						else if(key.tag == "storekey")
						{
							PlayAudio.Instance.playAudioInstance(5);
							keyOb = key;
							// Reading .material gives the renderer's instanced copy, whose name
							// ends in " (Instance)", which is why ShowKeyDetails compares against
							// names such as "common (Instance)".
							keyObMatName = keyOb.GetComponent<MeshRenderer>().material.name;
							ShowKeyDetails();
						}
					}
				}
			}
		}
	}

	public void OnStoreKeyTouch()
	{
		
	}

	void ShowKeyDetails()
	{
		if(keyObMatName == "common (Instance)")
		{
			keyCost = 500;

			string keyDetails = "Random loot may include:\n2-10 Credits\n1-2 Power Cells";
			StartCoroutine(gameController.homeTimeAnimScript.fadeText(confirmationTxt,keyDetails));
		}

		else if(keyObMatName == "rare (Instance)")
		{
			keyCost = 1000;

			string keyDetails = "Random loot may include:\n5-12 Credits\n2-3 Power Cells";
			StartCoroutine(gameController.homeTimeAnimScript.fadeText(confirmationTxt,keyDetails));
		}

		else if(keyObMatName == "epic (Instance)")
		{
			keyCost = 1500;

			string keyDetails = "Random loot may include:\n12-25 Credits\n3-5 Power Cells";
			StartCoroutine(gameController.homeTimeAnimScript.fadeText(confirmationTxt,keyDetails));
		}

		else if(keyObMatName == "legendary (Instance)")
		{
			keyCost = 2000;

			string keyDetails = "Random loot may include:\n15-35 Credits\n4-6 Power Cells\n1-2 Gems";
			StartCoroutine(gameController.homeTimeAnimScript.fadeText(confirmationTxt,keyDetails));
		}

		else if(keyObMatName == "master (Instance)")
		{
			keyCost = 3000;

			string keyDetails = "Random loot may include:\n25-50 Credits\n7-9 Power Cells\n1-3 Gems";
			StartCoroutine(gameController.homeTimeAnimScript.fadeText(confirmationTxt,keyDetails));
		}

		else if(keyObMatName == "skeleton (Instance)")
		{
			keyCost = 5000;

			string keyDetails = "Random loot may include:\n50-100 Credits\n8-10 Power Cells\n2-3 Gems";
			StartCoroutine(gameController.homeTimeAnimScript.fadeText(confirmationTxt,keyDetails));
		}

		//if key storage is less the 6
		if(gameController.savVaultKeys["total"] < 6)
		{
			confirmationTxt.transform.GetChild(0).gameObject.SetActive(true);	
		}
	}

	public void OnKeyBuyClick()
	{
		// The buy button is hidden first, so each shown key can be bought at most once.
		confirmationTxt.transform.GetChild(0).gameObject.SetActive(false);	
		// get key name
		string keyName = keyObMatName.Split(' ')[0];

		if(keyCost > gameController.savPlayerStats["credits"])
		{
			StartCoroutine(gameController.homeTimeAnimScript.fadeText(confirmationTxt,"Not enough credits!"));
		}
		else
		{
			// Both the tier count and the "total" count go up, keeping total equal to the sum of
			// the tiers.
			gameController.savVaultKeys[keyName]  = gameController.savVaultKeys[keyName] + 1;
			gameController.savVaultKeys["total"]  = gameController.savVaultKeys["total"] + 1;

			gameController.savPlayerStats["credits"] -=keyCost;

			StartCoroutine(gameController.homeTimeAnimScript.fadeText(confirmationTxt,"Added 1 "+keyName+" key to the vault"));
			gameController.refreshUiScript.refreshAllUi();
		}
	}

	public void SetBagActive()
	{
		
		// Disabling the key's collider stops it being touched again while its bag is open.
		PlayAudio.Instance.playAudioInstance(6);

		//Disable collider on key
		vaultKey.GetComponent<BoxCollider2D>().enabled = false;
		string[] keyname = vaultKey.GetComponent<MeshRenderer>().material.name.Split(' ');
		string keyMatName = keyname[0].Trim();

		// Each branch lowers one tier count together with "total". A name matching no tier leaves
		// the counts unchanged but still opens the bag.
		if(keyMatName == "common")
		{
			gameController.savVaultKeys["common"] = gameController.savVaultKeys["common"] - 1;
			gameController.savVaultKeys["total"] = gameController.savVaultKeys["total"] - 1;
		}
		else if(keyMatName == "rare")
		{
			gameController.savVaultKeys["rare"] = gameController.savVaultKeys["rare"] - 1;
			gameController.savVaultKeys["total"] = gameController.savVaultKeys["total"] - 1;
		}
		else if(keyMatName == "epic")
		{
			gameController.savVaultKeys["epic"] = gameController.savVaultKeys["epic"] - 1;
			gameController.savVaultKeys["total"] = gameController.savVaultKeys["total"] - 1;
		}
		else if(keyMatName == "legendary")
		{
			gameController.savVaultKeys["legendary"] = gameController.savVaultKeys["legendary"] - 1;
			gameController.savVaultKeys["total"] = gameController.savVaultKeys["total"] - 1;
		}
		else if(keyMatName == "master")
		{
			gameController.savVaultKeys["master"] = gameController.savVaultKeys["master"] - 1;
			gameController.savVaultKeys["total"] = gameController.savVaultKeys["total"] - 1;
		}
		else if(keyMatName == "skeleton")
		{
			gameController.savVaultKeys["skeleton"] = gameController.savVaultKeys["skeleton"] - 1;
			gameController.savVaultKeys["total"] = gameController.savVaultKeys["total"] - 1;
		}
		
		goodieBagVault.SetActive(true);
		
	}

	public void onVaultKeyTurn()
	{
		PlayAudio.Instance.playAudioInstance(4);

		//disable collider on key
		vaultKey.GetComponent<BoxCollider2D>().enabled = false;

		string keyname = vaultKey.GetComponent<MeshRenderer>().material.name;
		string keyMatName = keyname.Split(' ')[0];

		// Integer Random.Range leaves out its upper bound, so here coins fall from 2 to 5 and
		// batteries are always 1.
		if(keyMatName == "common")
		{
			itemFractions = new int[3]{90,0,10};
			coinAmt = UnityEngine.Random.Range(2,6);
        	batteryAmt = UnityEngine.Random.Range(1,2);
		}

		else if(keyMatName == "rare")
		{
			itemFractions = new int[3]{80,0,20};
			coinAmt = UnityEngine.Random.Range(5,12);
        	batteryAmt = UnityEngine.Random.Range(2,3);
		}

		else if(keyMatName == "epic")
		{
			itemFractions = new int[3]{80,0,20};
			coinAmt = UnityEngine.Random.Range(12,30);
        	batteryAmt = UnityEngine.Random.Range(3,5);
		}

		else if(keyMatName == "legendary")
		{
			// With weights {80,1,19}, a card gives coins 80 times in 100, a gem once in 100 and
			// batteries 19 times in 100.
			itemFractions = new int[3]{80,1,19};
			coinAmt = UnityEngine.Random.Range(18,35);
        	batteryAmt = UnityEngine.Random.Range(4,6);
        	gemAmt = UnityEngine.Random.Range(1,2);
		}

		else if(keyMatName == "master")
		{
			itemFractions = new int[3]{79,2,19};
			coinAmt = UnityEngine.Random.Range(25,50);
        	batteryAmt = UnityEngine.Random.Range(7,9);
        	gemAmt = UnityEngine.Random.Range(1,3);
		}

		else if(keyMatName == "skeleton")
		{
			itemFractions = new int[3]{77,3,20};
			coinAmt = UnityEngine.Random.Range(50,75);
        	batteryAmt = UnityEngine.Random.Range(8,10);
        	gemAmt = UnityEngine.Random.Range(2,3);
		}
	}


	public void OnRewardCardTouch(GameObject tchdObj)
	{
		// This runs again for every card, so each of the three cards gets freshly rolled amounts.
		onVaultKeyTurn();

		// Disabling the card's Button stops the same card being counted twice.
		tchdObj.GetComponent<Button>().enabled = false;
		Animator itemAnim = tchdObj.GetComponent<Animator>();
		itemAnim.SetBool("tchd",true);

		string[] items = {"coin","gem","battery"};

		string selItem = shuffledItem(3,itemFractions,items); // itemFractions is an array of the fractions with whith each item will be selected

		GameObject rewardItem = tchdObj.transform.GetChild(0).gameObject;

		int rewardQuantity = 0;
		

		if(selItem == "coin")
		{
			rewardQuantity = coinAmt;
			rewardItem.GetComponent<Image>().sprite = itemSprites[0];
			gameController.savPlayerStats["credits"] += rewardQuantity;
		}

		else if(selItem == "battery")
		{
			rewardItem.GetComponent<Image>().sprite = itemSprites[1];

			rewardQuantity = batteryAmt;
			gameController.savPlayerInventory["battery"] = gameController.savPlayerInventory["battery"] + rewardQuantity;
		}

		else if(selItem == "gem")
		{
			rewardItem.GetComponent<Image>().sprite = itemSprites[2];

			rewardQuantity = gemAmt;
			
			// The gem text is written at once; SetItemActive writes the same "+N" a second later
			// for every item.
			tchdObj.transform.GetChild(1).GetComponent<Text>().text = "+"+rewardQuantity;
			gameController.savPurchaseDict["gems"] = gameController.savPurchaseDict["gems"] + rewardQuantity;
		}
	

		itemCardsTurned++;

		StartCoroutine(SetItemActive(rewardItem,tchdObj,rewardQuantity));

		// The third revealed card starts the cleanup, which runs after a 3 second delay.
		if(itemCardsTurned == 3)
		{
			StartCoroutine(RemoveItemCards());
		}
	}

	/// <summary>
	/// Adds each item to a list as many times as its weight and then picks a random index, so each
	/// item is chosen with chance weight divided by the sum of weights. For example, {90,0,10}
	/// builds 90 "coin" entries and 10 "battery" entries, giving coins 90 percent of the time.
	/// </summary>
	string shuffledItem(int itemCount, int[] itemFractions, string[] items)
	{
		List<string> itemList = new List<string>();
		for(int i = 0; i < itemCount; i++)
		{
			if(itemFractions[i] > 0)
			{
				for(int j = 0; j < itemFractions[i]; j++)
				{
					itemList.Add(items[i]);
				}
			}
		}

		return itemList[UnityEngine.Random.Range(0,itemList.Count)];
	}

	public void playvkeyTurnSound()
	{
		PlayAudio.Instance.playAudioInstance(6);
	}

	/// <summary>
	/// Lerps the number shown in child 1 of textObj from startInt to endInt over timeToMove
	/// seconds, one step per frame; Mathf.Lerp clamps t, so a last step past 1 still shows endInt.
	/// </summary>
	IEnumerator countUpScore(GameObject textObj,int startInt, int endInt,float timeToMove)
	{
		float t = 0.0f;

		while(t<1f)
		{
			t += Time.deltaTime/timeToMove;
			//Get on the transform of the child at index 1,which is a child of this card

			textObj.transform.GetChild(1).gameObject.GetComponent<Text>().text = ((int)Mathf.Lerp(startInt,endInt,(t))).ToString();
			yield return null;
		}
	}

	IEnumerator SetItemActive(GameObject itemObj,GameObject tchdObj,int itemQuantity)
	{
		// The reward icon appears one second after the touch.
		yield return new WaitForSeconds(1f);
		itemObj.SetActive(true);	
		tchdObj.transform.GetChild(1).GetComponent<Text>().text = "+"+itemQuantity;
	}

	IEnumerator RemoveItemCards()
	{
		yield return new WaitForSeconds(3f);

		// Reset all rewarded cards on returning
		foreach(GameObject childObj in goodies)
		{
			GameObject parent = childObj.transform.parent.gameObject;
			parent.GetComponent<Button>().enabled = true;
			childObj.SetActive(false);	
			parent.GetComponentInChildren<Text>().text = string.Empty;
		}

		itemCardsTurned = 0;
		goodieBagVault.SetActive(false);

		// Detaching the key before Destroy takes it out of its parent straight away, since Destroy
		// only takes effect at the end of the frame, so setupKeyVault does not see it among the
		// parent's children.
		vaultKey.transform.SetParent(null);
		Destroy(vaultKey);

		gameController.refreshUiScript.refreshAllUi();
		gameController.homeTimeAnimScript.setupKeyVault();

		// Tutorial step 3 runs only after the vault has been rebuilt.
		StartCoroutine(FtueScript.Instance.HomeFtueWithKeyVault(3));
	}
}
