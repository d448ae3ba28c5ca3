using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using UnityEngine.Networking;
using Firebase.Messaging;
using Firebase.Analytics;

public class donotDestroy : MonoBehaviour
{
    public static List<Sprite> FriendSpriteListStatic = new List<Sprite>();
    public static bool isFirstTimeCloudLoad = true;
    public static bool isFirstFbSession = true;
    private static donotDestroy instance = null;
    public static bool gameModeEasy;
    public GameObject _gamecontroller;

    public static donotDestroy Instance
    {
        get {
            return instance; }
    }

    //************* Don't destroy important Objs ***********
    private void Awake()
    { //find: "one" object and store in list. 
        // The check runs before DontDestroyOnLoad, so a duplicate is never made persistent.
        if (instance != null && instance != this)  //If there is another object try to destory. can be from cloned/ duplicated object.
        {
            Destroy(this.gameObject); //destroy the cloned object
            return;
        }
        instance = this; //Or 'this' is from the main object
        DontDestroyOnLoad(this.gameObject);
        // Only the surviving first instance resets the mode. These statics keep their values
        // across scene loads.
        gameModeEasy = true;

        // for cases that other object may use this object
        if (_gamecontroller)
        {
            // Player data loads before IAP setup and the cloud-save sign-in, which is handed this
            // controller.
            gameController scriptGC = _gamecontroller.GetComponent<gameController>();
            scriptGC.LoadPlayerData();
            IAPmanager.Instance.InitializeIAPmanager();                
            MultiplayerController.Instance.PlayGamesSigninToLoadCloudSave(scriptGC);

            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                // In the Windows editor, initial save data is also created.
                scriptGC.InitialSaveData();
            }
        }
    }

    void Start()
    {
        StartCoroutine(gameController.homeTimeAnimScript.SetProfilePic());
    }
    //*************************************************************


}
