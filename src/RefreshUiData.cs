/*
 * Copies the player's current numbers from the static dictionaries and fields of gameController
 * into the Text components of many screens at once, so the shop, vault, arena, profile and main
 * screens all show the same values. Nothing refreshes itself; refreshAllUi has to be called after
 * the saved values change.
 */
using UnityEngine;
using UnityEngine.UI;

public class RefreshUiData : MonoBehaviour {


    //Profile Stat

    public GameObject storeCoinsCount;
    public GameObject storeGemCount;

    public GameObject keyShopCoin;
    public GameObject keyVaultCoin;

    public GameObject keyVaultBattery;
    public GameObject keyShopKeys;
    public GameObject gemShopCoin;
    public GameObject gemShopGem;
    public GameObject InventoryFreeSwapAmt;

    public GameObject[] powerbarLockTexts;
    public GameObject mainExperience;
    public GameObject mainCoins;
    public GameObject mainHearts;
    public GameObject mainHeartTimer;
    public GameObject movesText;
    public GameObject fbChallengeForYouCoin;
    //Prof stat
    public GameObject profilePlayerLvl;
    public GameObject profileCoinCount;
    public GameObject profileHeartCount;
    public GameObject profileHeartTimer;
    public GameObject _gameController;
    public GameObject arenaCcoin;

    /// <summary>
    /// Credits appear in eight places, gems in two, and battery, vault keys, level, hearts and
    /// moves in one each. Each referenced object needs a Text component, and each key read here
    /// must exist in its dictionary. Otherwise the call throws partway through and the later labels
    /// stay stale.
    /// </summary>
    public void refreshAllUi(){
        gemShopCoin.GetComponent<Text>().text = gameController.savPlayerStats["credits"].ToString();
        arenaCcoin.GetComponent<Text>().text = gameController.savPlayerStats["credits"].ToString();
        gemShopGem.GetComponent<Text>().text = gameController.savPurchaseDict["gems"].ToString();
        keyVaultBattery.GetComponent<Text>().text = gameController.savPlayerInventory["battery"].ToString();
        keyShopKeys.GetComponent<Text>().text = gameController.savVaultKeys["total"].ToString();
        keyShopCoin.GetComponent<Text>().text = gameController.savPlayerStats["credits"].ToString();
        keyVaultCoin.GetComponent<Text>().text = gameController.savPlayerStats["credits"].ToString();
        storeCoinsCount.GetComponent<Text>().text = gameController.savPlayerStats["credits"].ToString();
        storeGemCount.GetComponent<Text>().text = gameController.savPurchaseDict["gems"].ToString();
        mainCoins.GetComponent<Text>().text = gameController.savPlayerStats["credits"].ToString();

        profilePlayerLvl.GetComponent<Text>().text = gameController.savPlayerStats["level"].ToString();
        profileCoinCount.GetComponent<Text>().text = gameController.savPlayerStats["credits"].ToString();
        profileHeartCount.GetComponent<Text>().text = gameController.savPlayerStats["hearts"].ToString();
        // totalMoves is a plain field, not a dictionary entry; ResetGameScene.RestartGame sets it
        // back to 0.
        movesText.GetComponent<Text>().text = gameController.totalMoves.ToString();
        fbChallengeForYouCoin.GetComponent<Text>().text = gameController.savPlayerStats["credits"].ToString();

    }

	
}
