/*
 * Runs the word-jumble puzzle scene. It loads or creates the player's saved profile into static
 * dictionaries, lays out a shuffled grid of letter tiles plus empty slots that hold random powers,
 * and reads touch input every frame to slide letters into adjacent empty slots or spend an
 * activated power. Each animated move ends in checkWord, which compares every letter's cell with
 * the solution, and in checkMovesNo, which enforces the move budget; solving starts score, quest,
 * analytics and reward coroutines. Multiplayer games exchange the board layout and progress bytes
 * with an opponent through Google Play Games real-time messages; unloadBoardPosOnmessRecvd turns
 * these into static flags that Update polls. Heart regeneration, the win-streak bonus and timed
 * unlimited-power purchases are all computed from timestamps kept in the saved data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Messaging;
using Firebase.Analytics;
public class gameController : MonoBehaviour
{
    /// <summary>
    /// tile1 is the object under the finger when the touch began and tile2 the object under it
    /// while dragging; both are nulled after a completed move so the rest of the same drag cannot
    /// repeat it.
    /// </summary>
    GameObject tile1, tile2;
    /// <summary>
    /// Set when a power slot has been held long enough and cleared when that power is spent; while
    /// set, RegularTileSwap is blocked and the Began and Moved handlers look for a pending
    /// longswap, unravel or switch power.
    /// </summary>
    public static bool powerUpActivated = false;
    /// <summary>
    /// Local position of tile1 when the touch began, used as the cell the other tile moves into.
    /// </summary>
    Vector3 tempPosTile1;
    Vector3 offset, canvPos;
    /// <summary>
    /// Set once every letter is in place; stops scoring from running twice and keeps checkMovesNo
    /// from showing the out-of-moves screen after a win.
    /// </summary>
    bool isPuzzleSolved;
    public GameObject key3d3star, key3dlvlup;
    public string word;
    /// <summary>
    /// Zero while the out-of-moves screen may still be shown; incremented when it is shown, and
    /// reset to zero once moves come back.
    /// </summary>
    int movesOverCycle;
    string tile2Tag, tile1Tag;
    /// <summary>
    /// The upper-cased solution word; the letter at index i of it belongs at
    /// releventBoardPositions[i].
    /// </summary>
    public static string wordOri;
    public static bool isMultiplayerGame = false;
    public int matchedLetters = 0;
    public Text movesText;
    /// <summary>
    /// Letter tiles occupy boardPositions[0] to boardPositions[wordLength - 1]; the empty slots
    /// take the cells after them.
    /// </summary>
    public static int wordLength;
    string cluelessWord;
    Transform[] tile1Children;
    Transform powerUpTile1;
    Transform powerUpParticleTile1;
    ParticleSystem.NoiseModule powerUpParticleTile1Noise;
    ParticleSystem.NoiseModule powerUpParticleTile2Noise;
    Transform[] tile2Children;
    Transform powerUpTile2;
    Transform powerUpParticleTile2;
    GameObject cluePrefab1;
    Vector3 tile2Pos;
    GameObject chosenPower;
    float startTime;
    float extraTileStartTime;
    Vector3 extraTilePos;
    Transform clueLetterOnboard;
    /// <summary>
    /// Empty slots in creation order; only the first two receive random powers, and the last one is
    /// the hidden extra slot used by the extratile power.
    /// </summary>
    public List<GameObject> emptyTiles;
    /// <summary>
    /// Entry i is the power child created inside emptyTiles[i].
    /// </summary>
    public List<GameObject> powerUpObjects;//powerups in side the emptyslot;
    public List<GameObject> particleObjects;
    public List<GameObject> clueObjects;
    /// <summary>
    /// One tile per character of word, in word order; checkWord uses the same index into
    /// blueLetters.
    /// </summary>
    public List<GameObject> letterObjects;
    public GameObject homeGemCount;
    public GameObject playRatePop, UI;
    public RuntimeAnimatorController letterAnimator;
    public GameObject goodieBag,
            keyParticle, letterBoard,
            experience,
            coins,//energy
            heartsCount,
            heartsTimer,
            noofMoves,
            reset,
            gameoverBg,
            slotPrefab,
            emptyTilePrefab, moveNumBall, opponetName;
    public Sprite[] bgSprites;
    GameObject[] lettersTag;
    /// <summary>
    /// Remaining moves for the current puzzle, lowered by each swap and power use, raised by
    /// extraintellect, and forced to zero when an opponent's win message arrives.
    /// </summary>
    public static int totalMoves;
    public GameObject[] letterPrefab;
    public GameObject[] powerupsPrefab;
    public GameObject[] particlesPrefab;
    public GameObject[] cluePrefab;
    /// <summary>
    /// Grid cells in reading order, top-left to bottom-right, built by gameLayout; the first
    /// wordLength entries are where the solved letters belong.
    /// </summary>
    Vector2[] boardPositionsOri;
    /// <summary>
    /// Shuffled cells actually used on the board: letter k is placed at boardPositions[k] and the
    /// empty slots follow.
    /// </summary>
    public static Vector2[] boardPositions;
    /// <summary>
    /// XP needed for the current level, 112 per level.
    /// </summary>
    public static int expTarget;
    Color letterColor;
    /// <summary>
    /// The first takeIndex cells of boardPositionsOri: the solved letter cells followed by the
    /// cells given to empty slots.
    /// </summary>
    List<Vector2> releventBoardPositions;
    public GameObject movesExpended, secondLook, challengeText, playBtn, opponetWon;
    /////////////////////////&&&&&&&&& word bag dipiction&&&&&&&********************************
    public static string timeToNextHrt;
    public GameObject hCount, hTimer;
    /// <summary>
    /// Makes sure activatePowerBegin runs only once in a scene.
    /// </summary>
    int givePowerBegin = 0;
    public GameObject keyHole, goodieBagReg;
    public GameObject nextButton;
    public GameObject lvlUpParticle;
    public GameObject store, inventory;
    public GameObject[] powerBagLocks;
    public GameObject lockPopUpMessage;
    public GameObject freeswapInventAmount;
    GameObject lastTcouchedEmptyTileForTouchBar;
    public Sprite[] touchBarPowerSprite;
    public GameObject[] touchBarPowerObjects;
    public Sprite unlockedPuwerEmptySprite;
    public GameObject adPop;
    public GameObject medals, medalpop, skillUI;
    public GameObject zoomMedal;
    public GameObject[] medalsArray;
    public GameObject highestScore;
    public GameObject keyVault, _settings, winStrkBonus;
    public static  float winStreakBonusTimer = 0;
    public GameObject opponent;
    public GameObject conitunegamewatchad;

    /// <summary>
    /// Number of grid cells used: word length plus 2, or plus 3 for words shorter than 3 letters.
    /// </summary>
    int takeIndex;
    //$$$$$$$$$$$$$$$$$$$$$$$$
    public GameObject _homeProfile;
    /////////////////////////////FTUE OBJECTS/////////////////////////
    public GameObject homefitue;
    public GameObject letterbdftueNoPwr;
    //------------------multiplayers---------------------------
    public static bool setMultiPlayerBoard = false, recMultiPlayerBoard = false;
    /// <summary>
    /// Board cells decoded from the opponent's 'P' message, used in place of this device's shuffle.
    /// </summary>
    public static Vector2[] multiPLayerBoardpos;
    public static string recWord;
    public static string opponentW;
    public GameObject opponentProgress, oppProTop, oppProBottom;
    /// <summary>
    /// Set by unloadBoardPosOnmessRecvd; Update then calls recordOpponentProgress, which clears it.
    /// </summary>
    public static bool isProgrsUpdtMesgRecvd = false;
    /// <summary>
    /// Outgoing progress message: the tag byte 'U' followed by each letter that is in its correct
    /// cell, rebuilt on every checkWord.
    /// </summary>
    public List<byte> progressByteList;
    /// <summary>
    /// Letters from the opponent's latest progress message, without the tag byte.
    /// </summary>
    public static List<char> progressUpdateCharList;
    /// <summary>
    /// Set when the opponent reports a win; the next playing frame runs checkMovesNo with
    /// totalMoves already zero.
    /// </summary>
    public static bool hasOpponentWon = false;
    //------------------end-----------------------------------
    public GameObject uRoutOfmoves;
    public GameObject plLvl;
    public GameObject addmovepart;
    public Material correctLetterMat, defaultSpriteMat;
    public GameObject powercell;
    public GameObject powerupredemtion;
    /// <summary>
    /// Percent bonuses added up by redeemPower's draws; nothing in this class lowers them.
    /// </summary>
    public static int redemptionScorePercent = 0;
    public static int redemptionXpPercent = 0;
    public GameObject explosion;
    /// <summary>
    /// Read once in RunOnceInUpdate to start the reward-key sequence.
    /// </summary>
    public static bool giveRewardKey = false;
    public GameObject wordBagdef;
    ////////////&&&&&&&&&&&Singleton Instance*********
    public static bool hasAdditionalSavDataLoaded = false;
    public static bool isRewardKeyActive = false;

    /// <summary>
    /// Gate that lets the body of RunOnceInUpdate run only in the first Update.
    /// </summary>
    int runOnce = 0;
    public GameObject helpingHand;
    public static HomeTimeAnim homeTimeAnimScript;
    public static RefreshUiData refreshUiScript;
    /// <summary>
    /// Static handle to this component, set in Awake so other scripts can reach it.
    /// </summary>
    public static gameController gameControllerScript;
    /// <summary>
    /// isChallengeWordSet is set by setChallengeInTheBg, and generatePositions waits for it before
    /// it builds the board.
    /// </summary>
    public static bool isFirstColorCheck = false, isChallengeWordSet = false;
    /// <summary>
    /// The first frame after the player says go runs checkWord once, so letters that start in their
    /// cells are marked before any move.
    /// </summary>
    bool isFirstRoundLetterCheck = true;
    /// <summary>
    /// Per-letter state indexed like letterObjects; outside easy mode a letter found in place is
    /// marked "green". Its length caps how many letters checkWord can index.
    /// </summary>
    string[] blueLetters = { "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue", "blue" };
    public static bool hasWatchedAdOrLevelFaild = false;
    // unlimited power assets 
    public Sprite[] unlimPowerShells;
    public Sprite[] unlimPowerPipes;
    public Sprite[] unlimPowerCrystals;
    public GameObject[] unlimPowerObjs;
    public GameObject playerXpRing;
    public GameObject devPanel;
    public static Dictionary<string, string> savLocalizedPrice = new Dictionary<string, string>();
    public gameController()
    {}
    void Awake()
    {
        // Awake runs before any Start, so other scripts can use gameControllerScript from their
        // own Start.
        gameControllerScript = this.gameObject.GetComponent<gameController>();   
    }
    void Start()
    {
        // On the first cloud load the profile is not read here; MergeWithCloudData, polled from
        // Update, chooses between cloud and local data once the cloud answers, and the static sav
        // fields keep whatever an earlier load put in them.
        if (!donotDestroy.isFirstTimeCloudLoad)
        {
            LoadPlayerData();
        }
        // Cached so that other code can refresh the UI through the static field.
        refreshUiScript = this.gameObject.GetComponent<RefreshUiData>();//refresh all Ui on start

        StartCoroutine(MoveCameraRandom());
        keyVault.SetActive(false);
        highestScore.SetActive(false);
        zoomMedal.SetActive(false);
        skillUI.SetActive(false);
        medals.SetActive(false);
        adPop.SetActive(false);
        lvlUpParticle.SetActive(false);
        nextButton.SetActive(false);
        movesExpended.SetActive(false);
        // The score multiplier starts from zero in each scene and is built up by ScoreMultiply
        // after a win.
        gameScore.scoreMultiplier = 0;
        PlayAudio.Instance.playAudioInstance(11);
        reset.SetActive(false);
        homeTimeAnimScript = _homeProfile.GetComponent<HomeTimeAnim>();
        FtueScript.Instance.ShowHomeplayFtue();
        // An expired streak must be zeroed before activateWinStreakBonus decides whether to show
        // the bonus banner.
        CheckWinStreakBonusTimer();
        activateWinStreakBonus();
        StartCoroutine(checkHeart());
        StartCoroutine(setChallengeInTheBg());
        // A non-negative index means a medal was earned in the last game; MedalPop shows it and
        // resets the index to -1.
        if (key3dTrigger.medalArrayIndex >= 0)
        {
            homeTimeAnimScript.OnProfilePhotoTouch();
            StartCoroutine(MedalPop());
        }
        setUpUiInfo();
        refreshUiScript.refreshAllUi();
    }
    //code for testing staic labels 
    double GetUnixEpoch(DateTime dateTime)
    {
        // Converts to UTC first, then counts seconds from 1970-01-01; for example 1970-01-02 00:00
        // UTC gives 86400.
        var unixTime = dateTime.ToUniversalTime() - new DateTime(1970, 1, 1);
        return unixTime.TotalSeconds;
    }
    //#^#^#^#^#^#^#^#^#^#^#^#^#^#^#^#^# Save Load Manager Save Load #^#^#^#^#^#^#^#^#^#^#^#^#^#^#^#^#^#^#
    public void InitialSaveData()
    {
        // Starts a cloud load; MergeWithCloudData acts on it only after
        // saveLoadManager.hasCloudDataLoaded is set.
        GPG_CloudSaveSystem.Instance.LoadFromCloud();
    }
    
    /// <summary>
    /// Picks the source by two flags. loadLocalData false means use cloudData, which
    /// MergeWithCloudData just fetched, and switch back to local loading for later calls.
    /// hasParippuEduthu true means treat the profile as absent, which rebuilds the defaults.
    /// Otherwise the local save is read. A null result builds a new profile; a non-null one must
    /// match TestParippu before its values are copied into the static fields.
    /// </summary>
    public void LoadPlayerData()//single player login
    {
        if (!loadLocalData)
        {
            loadedData = cloudData;
            loadLocalData = true;
        }
        else if (hasParippuEduthu)
        {
            loadedData = null;
            hasParippuEduthu = false;
        }
        else
        {
            loadedData = saveLoadManager.LoadPLayer();
        }
        // A new profile is given every key that other code indexes directly, because a lookup such
        // as savPlayerStats["level"] throws on a missing key.
        if (loadedData == null)//for new player
        {
            savPlayerStats = new Dictionary<string, int> {
                    { "xp", 1},
                    { "level", 1 },
                    { "credits", 100},
                    { "hearts", 3}
                };

            // The FTUE flags are stored as 0 or 1, and later code sets and reads them by these key
            // names.
            savFitueValues = new Dictionary<string, int>
                {   // these are boolean values but loading it as integer because dictionay is sting int type
                    { "homeplay", 0 },//false
                    { "wordbag", 0 },//false
                    { "letterboard",0},
                    { "reward", 0},//no reward key game play
                    { "skilltree", 0 },
                    { "pwrbar", 0},
                    { "autopwr",0},
                    { "multiplayer", 0},
                    { "fblogin",0},
                    { "hasRated",0},
                    {"powerBuy",0}

                };
            savPowerBagCharges = new Dictionary<string, int>()
                {
                    {"longswap",0},//charges power bars
                    {"switch",0},
                    {"extraintellect",0},
                    {"powerswap",0},
                    {"extratile",0},
                    {"powerfree",0},
                    {"unravel",0},
                    {"powerexchange",0}
                };
            savSkilltree = new Dictionary<string, int> {
                {"longswap",0},//evry character max level is 5
                                {"switch",0},
                                {"extraintellect",0},
                                {"powerswap",0},
                                {"extratile",0},
                                {"powerfree",0},
                                {"unravel",0},
                                {"powerexchange",0},
                                {"morecoins",0},
                                {"advantage",0}
                            };
            savPlayerInventory= new Dictionary<string, int> {
                {"longswap",0},
                {"switch",0},
                { "extraintellect",0},
                 { "powerswap",0},
                  { "extratile",0},
                   { "powerfree",0},
                    { "unravel",0},
                     { "powerexchange",0},
                     {"battery",10 }
            };
            savVaultKeys = new Dictionary<string, int>()
                {
                  {"common", 0},
                    {"rare", 0},
                    { "epic", 0},
                    {"legendary", 0},
                    { "master", 0},
                    { "skeleton",0},
                   {"total",0 }
                };
            savPurchaseDict = new Dictionary<string, int> {
                { "noAd", 0 },
                { "1daypower",0 },
                 { "7daypower",0 },
                 { "30daypower" ,0},
                 { "gems" ,0},
                 { "starterPack", 0},
                };
            savTimers = new Dictionary<string, string>()
                {
                { "1daypower", "0"},
                {"7daypower", "0" },
                {"30daypower", "0"}
                };
            // Written in the yyyyMMddHHmm form that setHeartTimer parses; one day back means the
            // timer is already well past any regeneration window.
            savPlayerHeartTimer = System.DateTime.Now.AddDays(-1).ToString("yyyyMMddHHmm");//timer not set 
            savTimeStartedPlaying = System.DateTime.Now;//session lenght
            // Now minus Now gives a zero span, apart from the few ticks between the two calls.
            savTotalTimePlayed = System.DateTime.Now.Subtract(System.DateTime.Now);
            savPlayerMedals = new List<int>();
            savPlayerHighScore = new Dictionary<int, int>();
            savWinStreakBonus = 0;
            savHasRated = false;
            AdditionalDataStructures();
            savPowerShard = new Dictionary<string, int>()
                {
                    { "current", 0},
                    { "required", 1},
                    { "reserve" ,0}
                };
            // The new profile is saved and read back, so loadedData holds the object as stored
            // rather than remaining null.
            saveLoadManager.savePlayer();
            loadedData = saveLoadManager.LoadPLayer();//object created after a save
        }
        else if (loadedData != null)//esle condition includes dataLoaded being non empty
        {
            // A mismatch sets hasParippuEduthu, so the recursive call takes the null branch and
            // replaces the profile with defaults; the return keeps PassDataToVariables from
            // running on the rejected data.
            if (loadedData.parippu != TestParippu())
            {
                hasParippuEduthu = true;
                LoadPlayerData();
                return;
            }
            PassDataToVariables();
        }
    }
    /// <summary>
    /// Quest defaults: a timer one day in the past, the quest marked done, and three empty reward
    /// and claimed slots.
    /// </summary>
    void AdditionalDataStructures()
    {
        savCurrentQuestData = new Dictionary<int, Dictionary<string, int>>();
        savQuestTimer = System.DateTime.Now.AddDays(-1);
        savIsQuestDone = true;
        savQuestReward = new string[3];//no reward at the begining
        savQuestRewardClaimed = new int[3];//nothng chosen

    }

    /// <summary>
    /// Polled every frame but acts once, after the first cloud load finishes. The cloud profile
    /// wins if its level is higher, or if the levels are equal and its XP is higher; it is loaded
    /// through loadLocalData = false and the scene restarts. Otherwise the local profile is
    /// uploaded. For example, local level 5 with 300 XP against cloud level 5 with 250 XP uploads
    /// the local one. Both flags are cleared at the end so the merge does not repeat.
    /// </summary>
    private void MergeWithCloudData()
    {
        if (donotDestroy.isFirstTimeCloudLoad && saveLoadManager.hasCloudDataLoaded)
        {
            cloudData = saveLoadManager.LoadCloudPlayer();

            if (cloudData != null)
            {
                    int cloudLevel = cloudData.playerStats["level"];
                    int cloudXp = cloudData.playerStats["xp"];

                    // The profile in play: a scene started before the cloud answered loaded none.
                    int localLevel = savPlayerStats["level"];
                    int localXp = savPlayerStats["xp"];
                    if (cloudLevel > localLevel)
                    {
                        loadLocalData = false;
                        LoadPlayerData();
                        ResetGameScene.resetGameSceneScript.RestartGame();
                    }
                    else if (cloudLevel == localLevel && cloudXp > localXp)
                    {
                        loadLocalData = false;
                        LoadPlayerData();
                        ResetGameScene.resetGameSceneScript.RestartGame();
                    }
                    else
                    {
                        saveLoadManager.saveCloudPlayer();
                    }

            }
            else
            {
                saveLoadManager.saveCloudPlayer();
            }
            donotDestroy.isFirstTimeCloudLoad = false; 
            saveLoadManager.hasCloudDataLoaded = false;
        }

    }

    /// <summary>
    /// Adds up every value in playerStats, skillTreePoints, vaultKeys, purchaseDict and powerShard,
    /// plus each timer string parsed as an int, then multiplies by 21 and appends the device
    /// identifier and the heart-timer string. A timer that fails to parse adds 0, because TryParse
    /// sets its out value to 0, so a 12-digit yyyyMMddHHmm value, which is beyond int range, adds
    /// nothing. Example: stats summing to 105 with everything else 0 gives "2205" followed by the
    /// identifier and the timer.
    /// </summary>
    string TestParippu()
    {
        int cheksum1 = 0;
        int check2 = 0;
        foreach (string keys in loadedData.playerStats.Keys)
        {
            cheksum1 += loadedData.playerStats[keys];
        }
        foreach (string keys in loadedData.skillTreePoints.Keys)
        {
            cheksum1 += loadedData.skillTreePoints[keys];
        }
        foreach (string keys in loadedData.vaultKeys.Keys)
        {
            cheksum1 += loadedData.vaultKeys[keys];
        }
        foreach (string keys in loadedData.purchaseDict.Keys)
        {
            cheksum1 += loadedData.purchaseDict[keys];
        }
        foreach (string keys in loadedData.timers.Keys)
        {
            int.TryParse(loadedData.timers[keys], out check2);
            cheksum1 += check2;
        }
        foreach (string keys in loadedData.powerShard.Keys)
        {
            cheksum1 += loadedData.powerShard[keys];
        }

        return (cheksum1 * 21).ToString()+SystemInfo.deviceUniqueIdentifier+loadedData.playerHeartTimer;
    }


    /// <summary>
    /// Assigns the loaded dictionaries by reference, so the static fields and loadedData share the
    /// same objects. Total play time is recomputed as now minus the first-play time, and a negative
    /// credit balance is raised to zero.
    /// </summary>
    void PassDataToVariables()
    {
        savTimers = loadedData.timers;
        savPlayerStats = loadedData.playerStats;
        savPowerBagCharges = loadedData.powerBagCharges;
        savPlayerInventory = loadedData.playerInventory;
        savPlayerMedals = loadedData.playerMedals;
        savPlayerHighScore = loadedData.playerHighScore;
        savWinStreakBonus = loadedData.winStreakBonus;
        savSkilltree = loadedData.skillTreePoints;
        savPowerShard = loadedData.powerShard;

        savVaultKeys = loadedData.vaultKeys;
        savFitueValues = loadedData.fitueValues;

        savTimeStartedPlaying = loadedData.timeStartedPlaying;
        savTotalTimePlayed = System.DateTime.Now.Subtract(savTimeStartedPlaying);
        savHasRated = loadedData.hasRated;
        savPurchaseDict = loadedData.purchaseDict;
        savPlayerHeartTimer = loadedData.playerHeartTimer;
        AdditionalSavData(loadedData);
        if (savPlayerStats["credits"] < 0)
        {
            savPlayerStats["credits"] = 0;
        }
    }
    /// <summary>
    /// Profiles without quest rewards get fresh quest defaults and the fblogin flag is reset to 0.
    /// The try block checks whether the saved FTUE flags contain "powerBuy"; a missing key throws,
    /// and the catch adds both hasRated and powerBuy as 0. It must run after savFitueValues has
    /// been assigned.
    /// </summary>
    void AdditionalSavData(playerData dataToAdd)
    {
        if (loadedData.questReward == null)//no reward at the begining happned for fb thro token
        {
            savQuestTimer = System.DateTime.Now.AddDays(-1);
            savCurrentQuestData = new Dictionary<int, Dictionary<string, int>>();
            savIsQuestDone = true;
            savQuestReward = new string[3];//no reward at the begining
            savQuestRewardClaimed = new int[3];//nothng chosen
            savFitueValues["fblogin"] = 0;
        }
        else
        {
            savQuestTimer = loadedData.questTimer;
            savCurrentQuestData = loadedData.currentQuestData;
            savIsQuestDone = loadedData.isQuestDone;
            savQuestReward = loadedData.questReward;
            savQuestRewardClaimed = loadedData.questRewardClaimed;

        }

        try
        {
            int current = loadedData.fitueValues["powerBuy"];
        }
        catch
        {
            savFitueValues["hasRated"] = 0;
            savFitueValues["powerBuy"] = 0;
        }
    }
    /// <summary>
    /// loadedData is the profile most recently read from the chosen source, and cloudData is the
    /// cloud copy fetched by MergeWithCloudData.
    /// </summary>
    playerData loadedData;
    playerData cloudData;
    /// <summary>
    /// Static and true by default, so loads read local data unless MergeWithCloudData clears it for
    /// one call.
    /// </summary>
    static bool loadLocalData=true;
    public static System.DateTime savQuestTimer;
    public static Dictionary<int, Dictionary<string, int>> savCurrentQuestData;
    public static int[] savQuestRewardClaimed;
    public static bool savIsQuestDone;
    public static string[] savQuestReward = null;
    public static Dictionary<string, int> savPurchaseDict;
    string savParippu;
    /// <summary>
    /// When set, the next LoadPlayerData ignores the stored profile and rebuilds the defaults.
    /// </summary>
    bool hasParippuEduthu = false;

    /// <summary>
    /// Ensures the "word" quest progress is counted only once per scene.
    /// </summary>
    int questTracking = 0;
    public static System.TimeSpan savTotalTimePlayed;
    public static System.DateTime savTimeStartedPlaying;
    public static Dictionary<string, string> savTimers;
    public static Dictionary<string, int> savPowerShard;
    public static Dictionary<string, int> savPlayerStats;
    public static Dictionary<int, int> savPlayerHighScore;
    /// <summary>
    /// yyyyMMddHHmm timestamp from which heart regeneration is measured.
    /// </summary>
    public static string savPlayerHeartTimer;
    public static Dictionary<string, int> savPlayerInventory;
    public static List<int> savPlayerMedals;
    /// <summary>
    /// A float, because the higher bonus tiers store values such as 12.5.
    /// </summary>
    public static float savWinStreakBonus;
    public static bool savHasRated;
    public static Dictionary<string, int> savSkilltree;
    public static Dictionary<string, int> savPowerBagCharges;
    public static Dictionary<string, int> savVaultKeys;
    public static Dictionary<string, int> savFitueValues;
    //^^^^^^^^^^^^^^^^^^^^^^^$$$$$$$$$$$$**********&&&&&&&&**************^^^^^^^^^^^^^^^^^^*
    //unlimited power details 
    List<GameObject> UnlockedPowers()
    {
        // Collects the savPowerBagCharges keys with a positive charge, leaving out powerfree, then
        // keeps drawing random prefabs until it holds one distinct prefab per collected name, so
        // the result is in random order. Each collected key needs a prefab with exactly that name
        // in powerupsPrefab, or the retry loop keeps drawing.
        GameObject powerobj = powerupsPrefab[UnityEngine.Random.Range(0, powerupsPrefab.Length)];
        List<string> unlockedPowers = new List<string>();
        List<GameObject> powerObjects = new List<GameObject>();
        foreach (var item in savPowerBagCharges)
        {
            if (item.Key != "powerfree" && item.Value > 0)
            {
                unlockedPowers.Add(item.Key);
            }
        }
        for (int k = 0; k < unlockedPowers.Count; k++)
        {
            bool addingDone = false;
            while (!addingDone)
            {
                if (unlockedPowers.Contains(powerobj.name) && !powerObjects.Contains(powerobj))
                {
                    powerObjects.Add(powerobj);
                    addingDone = true;
                }
                else
                {
                    powerobj = powerupsPrefab[UnityEngine.Random.Range(0, powerupsPrefab.Length)];
                }
            }
        }
        return powerObjects;
    }

    //set up unlimited power 
    void SetUpInlimPower()
    {
        // For each active 1-, 7- or 30-day purchase, parses its start time; once 1440, 10080 or
        // 43200 minutes have passed, the purchase is cleared and the method returns without
        // checking the later tiers. Otherwise the remaining time is shown as days:hours:minutes.
        // Example: a 7-day purchase made 3000 minutes ago leaves 7080 minutes, shown as "4:22:0".
        // A later active tier overwrites the text and sprites of an earlier one.
        List<string> keyList = new List<string> { "1daypower", "7daypower", "30daypower" };

        for (int j = 0; j < keyList.Count; j++)
        {
            if (savPurchaseDict[keyList[j]] > 0)
            {
                DateTime lastTime = DateTime.ParseExact(savTimers[keyList[j]], "yyyyMMddHHmm", null);

                DateTime currentTime = System.DateTime.Now;

                TimeSpan diff = currentTime.Subtract(lastTime);

                double diffInMin = diff.TotalMinutes;
                if (j == 0 && diffInMin > 1440) { savPurchaseDict[keyList[j]] = 0; return; }
                else if (j == 1 && diffInMin > 10080) { savPurchaseDict[keyList[j]] = 0; return; }
                else if (j == 2 && diffInMin > 43200) { savPurchaseDict[keyList[j]] = 0; return; }

                double totalTime = 0;
                if (j == 0) { totalTime = 1440; }
                else if (j == 1) { totalTime = 10080; }
                else if (j == 2) { totalTime = 43200; }

                double diffTime = totalTime - diffInMin;

                TimeSpan remainigDate = System.TimeSpan.FromMinutes(diffTime);
                unlimPowerObjs[3].GetComponent<Text>().text = remainigDate.Days + ":" + remainigDate.Hours + ":" + remainigDate.Minutes;

                unlimPowerObjs[0].GetComponent<Image>().sprite = unlimPowerShells[j];
                unlimPowerObjs[1].GetComponent<Image>().sprite = unlimPowerCrystals[j];
                unlimPowerObjs[2].GetComponent<Image>().sprite = unlimPowerPipes[j];
            }
        }

    }

    /// <summary>
    /// Fills the battery cell, then puts up to four unlocked powers into the power bag. With
    /// battery left, the slots show each power's icon and open its details; with none left, they
    /// show the empty sprite and open the ad prompt. Slots from the power count up to index 4 get a
    /// lock-message listener.
    /// </summary>
    public void setUpPowerBar()//InventioryCalls
    {
        StartCoroutine(FillPowerCell(powercell));
        powercell.GetComponentInChildren<Text>().text = savPlayerInventory["battery"].ToString();

        string[] powerMessages = { "Locked!", "Locked!", "Locked!", "Locked!", "Locked!" };
        List<GameObject> powerObjects = UnlockedPowers();

        pwrBarScript lockPopMessScript = lockPopUpMessage.GetComponent<pwrBarScript>();
        int powerBagLength = 4;
        if (powerObjects.Count < 4)
        {
            powerBagLength = powerObjects.Count;
        }
        for (int i = 0; i < powerBagLength; i++)
        {
            if (savPlayerInventory["battery"] > 0 && i < 5)
            {
                Image powerBagLockSprite = powerBagLocks[i].GetComponent<Image>();
                powerBagLockSprite.sprite = powerObjects[i].GetComponent<SpriteRenderer>().sprite;
                powerBagLockSprite.color = Color.white;
                powerBagLocks[i].GetComponent<Button>().onClick.RemoveAllListeners();
                powerBagLocks[i].GetComponent<Button>().onClick.AddListener(() => lockPopMessScript.onPowerTouch());
            }
            else if (savPlayerInventory["battery"] < 1 && i < 5)
            {//setup the houw Get power detailed page with power slot robots first
                showAddPop adPopScript = this.gameObject.GetComponent<showAddPop>();
                powerBagLocks[i].GetComponent<Image>().sprite = unlockedPuwerEmptySprite;
                powerBagLocks[i].GetComponent<Button>().onClick.RemoveAllListeners();
                powerBagLocks[i].GetComponent<Button>().onClick.AddListener(() => adPopScript.onClickEmptyPower());


            }
        }
        if (powerBagLength < 5)
        {
            for (int k = powerBagLength; k < 5; k++)
            {
                // Copied into a loop-local so each listener captures its own message rather than
                // the shared loop variable.
                string messPop = powerMessages[k];
                powerBagLocks[k].GetComponent<Button>().onClick.AddListener(() => lockPopMessScript.onLockClick(messPop));
            }
        }
        SetUpInlimPower();
    }
    IEnumerator FillPowerCell(GameObject obj)
    {
        // Fill is battery count over 10, clamped to 0..1; 4 batteries give 0.4 and 12 give 1.
        float targetFillAmt = Mathf.Clamp01(savPlayerInventory["battery"] / 10F);
        float timetofill = 2;
        GameObject halo = obj.transform.GetChild(1).gameObject;
        halo.SetActive(true);
        Image fillimg = obj.GetComponent<Image>();
        float currentFillAmt = fillimg.fillAmount;
        float t = 0f;
        while (t < 1)
        {
            t += Time.deltaTime / timetofill;
            fillimg.fillAmount = Mathf.Lerp(currentFillAmt, targetFillAmt, t);
            yield return null;

        }
        halo.SetActive(false);
    }
    public void setUpUiInfo()
    {
        // expTarget must be set here before PlayerXpRingFill divides by it.
        heartsCount.GetComponent<Text>().text = savPlayerStats["hearts"].ToString();
        // Example: level 3 gives 336, shown as "xp/336".
        expTarget = 112 * savPlayerStats["level"];
        homeGemCount.GetComponent<Text>().text = savPurchaseDict["gems"].ToString();
        plLvl.GetComponent<Text>().text = savPlayerStats["level"].ToString();
        experience.GetComponent<Text>().text = savPlayerStats["xp"].ToString() + "/" + expTarget.ToString();
        coins.GetComponent<Text>().text = savPlayerStats["credits"].ToString();
        if(savPowerShard["current"]== savPowerShard["required"])
        {
        }
    }

    IEnumerator PlayerXpRingFill()
    {  
        // The float cast keeps the division from truncating to 0; 168 XP at level 3 fills half the
        // ring, animated from empty over 2 seconds.
        float targetFillAmt = ((float)savPlayerStats["xp"] / expTarget);
        Image fillimg = playerXpRing.GetComponent<Image>();

        float currentFillAmt = 0;
        float timetofill = 2;
        float t = 0f;
        while (t < 1)
        {
            t += Time.deltaTime / timetofill;
            fillimg.fillAmount = Mathf.Lerp(currentFillAmt, targetFillAmt, t);
            yield return null;

        }
    }

    /// <summary>
    /// A medal i counts as earned when savPlayerMedals contains i; unearned medals lose their
    /// button and are dimmed to half-transparent black. Nothing here turns them back on.
    /// </summary>
    public void setUpMedals()
    {
        for (int i = 0; i < medalsArray.Length; i++)
        {
            if (!savPlayerMedals.Contains(i))
            {
                medalsArray[i].GetComponent<Button>().enabled = false;
                medalsArray[i].GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.5f);
            }
        }
    }

    /// <summary>
    /// Shows the earned medal for 2 seconds, then either asks for a rating or reopens the profile,
    /// and finally resets the medal index so the pop does not repeat.
    /// </summary>
    IEnumerator MedalPop()
    {
        medalpop.SetActive(true);
        medalpop.GetComponent<Image>().sprite = medalsArray[key3dTrigger.medalArrayIndex].GetComponent<Image>().sprite;

        yield return new WaitForSeconds(2f);
        medalpop.SetActive(false);
        if (!savHasRated)
        {
            playRatePop.SetActive(true);
        }
        else
        {
            homeTimeAnimScript.OnProfilePhotoTouch();
        }
        key3dTrigger.medalArrayIndex = -1;
    }

    /// <summary>
    /// Only messages under 12 letters are drawn. Each character becomes the sprite of a letter
    /// prefab whose name contains it, or the empty-slot sprite if none matches. The row is centred
    /// by starting at child 6 - count/2; for example 5 letters fill children 4 to 8. Index 0 of
    /// GetComponentsInChildren is oppProTop itself. The received flag is cleared in every case.
    /// </summary>
    void recordOpponentProgress()
    {
        if (progressUpdateCharList.Count < 12)
        {
            Transform[] oppLetterImgs = oppProTop.GetComponentsInChildren<Transform>();
            List<Sprite> letterSprites = new List<Sprite>();
            foreach (char ch in progressUpdateCharList)
            {
                bool letterFilled = false;
                foreach (GameObject pg in letterPrefab)
                {
                    if (pg.name.Contains(ch))
                    {
                        letterSprites.Add(pg.GetComponent<SpriteRenderer>().sprite);
                        letterFilled = true;
                    }
                }
                if (!letterFilled)
                {
                    letterSprites.Add(slotPrefab.GetComponent<SpriteRenderer>().sprite);
                }
            }
            int forStarIndex = 6 - (progressUpdateCharList.Count / 2);
            int i = 0;
            for (int j = forStarIndex; j < (forStarIndex + progressUpdateCharList.Count); j++)
            {
                Image oppImgSprite = oppLetterImgs[j].gameObject.GetComponent<Image>();
                oppImgSprite.sprite = letterSprites[i];
                oppImgSprite.color = Color.white;
                i++;
            }
        }

        isProgrsUpdtMesgRecvd = false;
    }

    /// <summary>
    /// Used as the generatePositions callback after the layout is shuffled; when this device is the
    /// multiplayer host, it sends the serialized layout reliably to the opponent, also through the
    /// iOS bridge on iPhone. With setMultiPlayerBoard false, as in single player, it does nothing.
    /// </summary>
    void sendBoardPos()
    {
        if (setMultiPlayerBoard)
        {
            byte[] byteMessage = serializeAsVector2Class();
            bool reliable = true;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                UnityIOSBridge.SentMultiplayerMessageToIOs(byteMessage);
            }
            GooglePlayGames.PlayGamesPlatform.Instance.RealTime.
            SendMessage(reliable, opponentW, byteMessage);
            opponentProgress.SetActive(true);
            homeTimeAnimScript.PlaySinglePlayer();
            setMultiPlayerBoard = false;

        }
    }
    void receiveBoardPos()
    {
        // Runs after gameLayout has shuffled its own positions but before tiles are created, so
        // the opponent's layout replaces the local one and both boards match.
        boardPositions = multiPLayerBoardpos;
        opponentProgress.SetActive(true);
        challenge challengeScript = challengeText.GetComponent<challenge>();
        wordOri = recWord;
        word = recWord;
        challengeScript.SetMultiplayerWordBag(word);
        homeTimeAnimScript.PlaySinglePlayer();
        recMultiPlayerBoard = false;

    }


    void gameLayout(List<int> RowPosition, List<int> ColumnPosition, string wordOri, Action setPos)
    {
        //sorting board positions
        boardPositionsOri = new Vector2[25];
        // Cells are stored column by column within each row, giving reading order. For the 3 by 3
        // board, rows 1, 0, -1 and columns -1, 0, 1 give (-1,1), (0,1), (1,1), (-1,0), and so on.
        // Unused entries of the 25-slot array stay at zero.
        int i = 0;
        foreach (int row in RowPosition)
        {
            foreach (int column in ColumnPosition)
            {
                boardPositionsOri[i] = new Vector2(column, row);
                i++;
            }
        }
        wordLength = wordOri.Length;
        word = wordOri;
        if (wordOri.Length < 3)
        {
            // Short words get one extra empty cell: a 2-letter word uses 5 cells and a 4-letter
            // word uses 6 (4 letters and 2 slots).
            takeIndex = wordLength + 3;
        }
        else
        {
            takeIndex = wordLength + 2;
        }
        releventBoardPositions = boardPositionsOri.Take(takeIndex).ToList();
        // setPos runs after this shuffle and before the tiles are created, so a received layout
        // can still replace it.
        boardPositions = PerfectshuffleBoardPositions(releventBoardPositions.ToArray());
        //send board position
        setPos();
        LetterTileInstantiation();
        EmptyTileInstantiation();
        // From level 20 the minimum number of moves is computed from the starting layout.
        if (savPlayerStats["level"] >= 20)
        {
            StartCoroutine(CalculateMinimumMoves());
        }
    }

    /// <summary>
    /// Runs a Fisher-Yates shuffle until at least one of the first wordLength cells differs from
    /// its solved cell, so the word does not start already solved.
    /// </summary>
    void ReshuffleIfFinalPosIsSolved()
    {
        bool isBoardAlreadySolved = true;

        //while not shuffled enough and not solved already
        while (isBoardAlreadySolved)
        {
            boardPositions = shuffleBoardPositions(boardPositions.ToArray());

            for (int i = 0; i < wordLength; i++)
            {
                if (releventBoardPositions[i] != boardPositions[i])
                {
                    isBoardAlreadySolved = false;
                    break;
                }
            }
        }
    }
    byte[] ObjectToByteArray(object obj)
    {
        // Null gives null; anything else becomes BinaryFormatter bytes.
        if (obj == null)
        {
            return null;
        }
        var bf = new BinaryFormatter();
        using (var ms = new MemoryStream())
        {
            bf.Serialize(ms, obj);
            return ms.ToArray();
        }
    }
    /// <summary>
    /// For each character, every prefab whose name equals it spawns a tile at boardPositions[k],
    /// and k advances once per spawned tile. A character with no matching prefab spawns nothing and
    /// does not advance k. Tiles are named character plus prefab index, so repeated letters share a
    /// name, which the switch power's name check relies on.
    /// </summary>
    void LetterTileInstantiation()
    {
        int k = 0;
        foreach (char ch in word)
        {//instantiate letter tiles
            for (int i = 0; i < letterPrefab.Length; i++)
            {

                if (letterPrefab[i].name.Equals(ch.ToString()))
                {
                    //get current item at 'k' position and assing it to the letter currently instatiated  as its orginal position for swapping
                    Vector2 pos = boardPositions[k];
                    GameObject letter = Instantiate(letterPrefab[i], new Vector3(pos.x, pos.y, 0), letterPrefab[i].transform.rotation);
                    letter.AddComponent<Animator>();
                    letter.name = ch.ToString() + i.ToString();
                    letter.GetComponent<SpriteRenderer>().color = Color.white;//setting the alpha,for greyout effect
                    letter.transform.SetParent(letterBoard.transform, false);
                    letterObjects.Add(letter);
                    k++;
                }
            }
        }
    }

   

    void EmptyTileInstantiation()
    {
        Vector2[] posArr;
        Vector2 xpPowerTilePos;//extra empty tile
        // Chooses the hidden extra slot's cell. takeIndex 9 (a 7-letter word, which fills the 3 by
        // 3 grid) puts it outside the grid at (-1,-2). Below level 20 it is fixed at (1,0). A
        // 6-letter word uses the last 3 by 3 cell. Other words skip one cell past the used ones;
        // for example a 4-letter word at level 25 uses cell 7, (0,-1).
        if (takeIndex == 9)
        {
            xpPowerTilePos = new Vector2(-1, -2);
        }
        else if (savPlayerStats["level"] < 20)
        {
            xpPowerTilePos = new Vector2(1, 0);
        }
        else if (takeIndex == 8)
        {
            xpPowerTilePos = boardPositionsOri[takeIndex];//the last free cell of the 3*3 board
        }
        else
        {
            xpPowerTilePos = boardPositionsOri[takeIndex + 1];
        }
        // Words under 3 letters get three board slots plus the extra one; longer words get two
        // plus the extra one.
        if (wordLength < 3)//4 empty tiles for 3 letter words
        {
            posArr = new Vector2[4];
            posArr[0] = boardPositions[wordLength];//* wordLength instead is starting length
            posArr[1] = boardPositions[wordLength + 1];//wordLength+1
            posArr[2] = boardPositions[wordLength + 2];//wordLength+2
            posArr[3] = xpPowerTilePos; //wordLength+3;
        }
        else
        {//3 empty tiles for 4+ words With the inclusion of xpPowerTale u will end up with
            posArr = new Vector2[3];
            posArr[0] = boardPositions[wordLength];//* wordLength instead is starting length
            posArr[1] = boardPositions[wordLength + 1];
            posArr[2] = xpPowerTilePos;//wordLength+1;
        }
        int k = 0;
        foreach (Vector2 vector in posArr)//two or 3 empty tile
        {

            // Creation order matters: the power child is added before the particle child, so
            // GetComponentsInChildren returns the slot at 0, the power at 1 and the particle at 2,
            // and every power handler reads those indexes.
            GameObject emptyTile = Instantiate(emptyTilePrefab, new Vector3(vector.x, vector.y, 0), emptyTilePrefab.transform.rotation);
            emptyTile.name = "emptyTile" + k.ToString();
            emptyTile.transform.SetParent(letterBoard.transform, false);
            emptyTiles.Add(emptyTile);

            GameObject powerObject = powerupsPrefab[UnityEngine.Random.Range(0, powerupsPrefab.Length)];
            GameObject powerObjectInside = Instantiate(powerObject, new Vector3(vector.x, vector.y, 0), powerObject.transform.rotation);
            powerObjectInside.transform.SetParent(letterBoard.transform, false);
            // The first SetParent places the object in board-local coordinates; the second moves
            // it under the slot, keeping that world position.
            powerObjectInside.transform.SetParent(emptyTile.transform);
            powerUpObjects.Add(powerObjectInside);
            powerObjectInside.SetActive(false);

            GameObject powerParticle = Instantiate(particlesPrefab[0], new Vector3(vector.x, vector.y, 0), particlesPrefab[0].transform.rotation);
            powerParticle.transform.SetParent(letterBoard.transform, false);
            powerParticle.transform.SetParent(emptyTile.transform);
            particleObjects.Add(powerParticle);
            powerParticle.SetActive(false);
            k++;
        }
        //disble the last tile hack for one challeng
        emptyTiles[emptyTiles.Count - 1].SetActive(false);
    }
    public string rearrangeWord(string word)
    {
        char[] myCharArray = word.ToCharArray();

        //changing the second letter and penultimate last letter
        char temp = myCharArray[1];

        // Swaps index 1 with index Length % 2, then index 2 with Length - 2. Example "PLANET"
        // (length 6): the first swap exchanges 1 and 0, giving "LPANET", and the second exchanges
        // 2 and 4, giving "LPENAT". With an odd length the first swap leaves the word unchanged.
        // The word needs at least 3 letters.
        myCharArray[1] = myCharArray[word.Length % 2];
        myCharArray[word.Length % 2] = temp;

        char temp1 = myCharArray[2];

        myCharArray[2] = myCharArray[word.Length - 2];
        myCharArray[word.Length - 2] = temp1;
        return new string(myCharArray);
    }

    /// <summary>
    /// Each element i is placed at a random index taken from a pool of indexes other than i; i is
    /// put back into the pool if it was still there, so later elements can land on it. When only i
    /// is left, the element stays where it is. Example with three items: i=0 picks 2, i=1 picks 0,
    /// i=2 gets 1, giving [a1, a2, a0]. If i=0 picks 1 and i=1 picks 0, the third item keeps its
    /// place.
    /// </summary>
    public Vector2[] PerfectshuffleBoardPositions(Vector2[] arrToWorkon)
    {
        List<Vector2> arr = arrToWorkon.ToList<Vector2>();
        List<int> listOfIndex = Enumerable.Range(0, arrToWorkon.Length).ToList();
        for (int i = 0; i < arrToWorkon.Length; i++)
        {
            // Get random index of arr excluding i
            int targetIndex;
            int countBeforeRemove = listOfIndex.Count;
            listOfIndex.Remove(i);
            int countAfterRemove = listOfIndex.Count;
            if (listOfIndex.Count > 0)
            {
                int randomIndex = UnityEngine.Random.Range(0, listOfIndex.Count);
                targetIndex = listOfIndex[randomIndex];
                if (countBeforeRemove != countAfterRemove) { listOfIndex.Add(i); }
                //now remove the selected target index
                listOfIndex.Remove(targetIndex);
            }
            else
            {
                targetIndex = i;
            }
            //now does the swap here
            arr[targetIndex] = arrToWorkon[i];
        }

        return arr.ToArray();
    }

    /// <summary>
    /// Shuffles the array in place with Fisher-Yates and returns the same array; Random.Range with
    /// ints excludes its upper bound, so i itself can be picked.
    /// </summary>
    public Vector2[] shuffleBoardPositions(Vector2[] boardpositions)
    {
        for (int i = 0; i < boardpositions.Length; i++)
        {
            Vector2 temp = boardpositions[i];
            int randomIndex = UnityEngine.Random.Range(i, boardpositions.Length);
            boardpositions[i] = boardpositions[randomIndex];
            boardpositions[randomIndex] = temp;
        }

        return boardpositions;
    }
    ///////////////////INPUT FROM WORDSBAG SCRIPT//////////////////////////////////////////////////////////////////////////
    void onclickPlaybtn()
    {
        // Opens the store panel.
        store.SetActive(true);
    }

    IEnumerator redeemPower()
    {
        // Waits 0.3 seconds for each letter before the rewards begin.
        yield return new WaitForSeconds(letterObjects.Count * 0.3f);
        foreach (GameObject pwrObj in powerUpObjects)
        {
            // An int roll from 1 to 9. 1 gives one power cell; 2, 4 or 6 gives +1 to +5% score; 3,
            // 5, 7, 8 or 9 gives +1 to +5% XP. The chances are 1/9, 3/9 and 5/9, and only slots
            // whose power is still shown are rolled.
            int rndmInt = UnityEngine.Random.Range(1, 10);
            if (pwrObj.activeSelf)
            {
                if (rndmInt == 1)
                {
                    PlayAudio.Instance.playAudioInstance(19);
                    powerupredemtion.GetComponentInChildren<Text>().text = "+" + rndmInt + " Power Cell";
                    powerupredemtion.transform.position = (pwrObj.transform.position);
                    pwrObj.SetActive(false);
                    powerupredemtion.SetActive(true);
                    savPlayerInventory["battery"] = savPlayerInventory["battery"] + rndmInt;
                    yield return new WaitForSeconds(1f);
                    powerupredemtion.SetActive(false);
                    setUpPowerBar();
                    powerupredemtion.SetActive(false);
                }
                else if (rndmInt == 2 || rndmInt == 4 || rndmInt == 6)
                {
                    PlayAudio.Instance.playAudioInstance(19);
                    int rndAmtInt = UnityEngine.Random.Range(1, 6);
                    powerupredemtion.GetComponentInChildren<Text>().text = "+" + rndAmtInt + "% Score";
                    powerupredemtion.transform.position = (pwrObj.transform.position);
                    pwrObj.SetActive(false);
                    powerupredemtion.SetActive(true);
                    redemptionScorePercent += rndAmtInt;
                    yield return new WaitForSeconds(1f);
                    powerupredemtion.SetActive(false);
                }
                else
                {
                    PlayAudio.Instance.playAudioInstance(19);
                    int rndAmtInt = UnityEngine.Random.Range(1, 6);
                    powerupredemtion.GetComponentInChildren<Text>().text = "+" + rndAmtInt + "% XP";
                    powerupredemtion.transform.position = (pwrObj.transform.position);
                    pwrObj.SetActive(false);
                    powerupredemtion.SetActive(true);
                    redemptionXpPercent += rndAmtInt;
                    yield return new WaitForSeconds(1f);
                    powerupredemtion.SetActive(false);
                }
            }

        }
        PlayEndGameAnim();
    }
    #region endgame
    void PlayEndGameAnim()
    {
        // Sets the board animator speed to 2 and the letter animators' "speed" to 1, since the
        // second write in the same frame replaces the -1, then hides the play-time helpers.
        challengeText.GetComponent<Text>().text = "Sucess";

        Animator board = letterBoard.GetComponent<Animator>();
        board.SetInteger("speed", 2);

        foreach (GameObject letterObject in letterObjects)
        {
            Animator animNow = letterObject.GetComponent<Animator>();//alter the time scale first
            animNow.SetFloat("speed", -1);
            animNow.SetFloat("speed", 1);
        }
        keyParticle.SetActive(false);
        secondLook.SetActive(false);
        reset.SetActive(false);
        FtueScript.Instance.DestroyFitueObj();

    }
    #endregion

    IEnumerator setChallengeInTheBg()
    {
        challenge challengeScript = challengeText.GetComponent<challenge>();
        // StartCoroutine runs the body up to its first yield at once, so the word and the flag are
        // set before Start returns.
        wordOri = challengeScript.setChallenge().ToUpper();
        isChallengeWordSet = true;
        yield return null;
    }

    IEnumerator CalculateMinimumMoves()
    {
        // Passes the first two empty slots only, each letter's current cell, the solved cells and
        // the relevant cells to SolutionCalculator.
        SolutionCalculator minMovScript = this.gameObject.GetComponent<SolutionCalculator>();
        List<Vector2> currEmptyTilePos = new List<Vector2>
        {
            emptyTiles[0].transform.localPosition,
            emptyTiles[1].transform.localPosition
        };

        List<Vector2> currentLetterPos = new List<Vector2>();
        foreach (GameObject item in letterObjects)
        {
            currentLetterPos.Add(item.transform.localPosition);
        }
        minMovScript.MinimumMovesToSolve(currEmptyTilePos, currentLetterPos, boardPositionsOri.Take(wordOri.Length).ToList(), releventBoardPositions);
        yield return null;
    }

    void generatePositions(Action setPos)
    {
        // Waits until setChallengeInTheBg has set the word.
        while (!isChallengeWordSet) { }
        challenge challengeScript;
       
        // Outside challenge mode the word comes from setChallengeInTheBg; in challenge mode the
        // word and its definition come from multiplayerLogin.
        if (!HomeTimeAnim.isChallengeOn)
        {
            challengeScript = challengeText.GetComponent<challenge>();
            challengeScript.setWordBag(wordOri);

        }
        else
        {
            wordOri = multiplayerLogin.fbWord;
            challengeText.GetComponent<Text>().text = wordOri;
            wordBagdef.GetComponentInChildren<Text>().text = multiplayerLogin.fbDef;
        }
        movesText = noofMoves.GetComponent<Text>();
        // Move budget by level, with int Random.Range excluding the upper bound: level 1 gets 13,
        // levels 2 to 5 get 13 to 15, levels 6 to 9 get 10 to 12, and levels 10 to 19 get 7 to 12.
        // From level 20 totalMoves is not changed here.
        if (savPlayerStats["level"] < 2)
        {
            totalMoves = 13;
        }
        else if (savPlayerStats["level"] < 6)
        {
            totalMoves = UnityEngine.Random.Range(13, 16);
        }
        else if (savPlayerStats["level"] < 10)
        {
            totalMoves = UnityEngine.Random.Range(10, 13);
        }
        else if (savPlayerStats["level"] < 20)
        {
            totalMoves = UnityEngine.Random.Range(7, 13);
        }
        movesText.text = totalMoves.ToString();
        // Words under 8 letters use the 3 by 3 grid of rows and columns -1 to 1. Longer words use
        // the 5 by 5 grid of -2 to 2, whose 25 cells fill boardPositionsOri.
        if (wordOri.Length < 8)
        {
            List<int> sortedRow = new List<int>();
            List<int> sortedColumn = new List<int>();
            int column = -1;
            for (int row = 1; row > -2; row--)
            {
                sortedRow.Add(column);
                sortedColumn.Add(row);
                column++;
            }
            //on this call positions are passed and assed to emptyTObeds
            gameLayout(sortedColumn, sortedRow, wordOri, setPos);
        }
        else
        {//4*4 row colum where letter column positioning is bit lamda like one based with xpPowerempty tle being hard coded
            List<int> sortedRow = new List<int>();
            List<int> sortedColumn = new List<int>();
            int column = -2;
            for (int row = 2; row > -3; row--)
            {
                sortedRow.Add(column);
                sortedColumn.Add(row);
                column++;
            }
            gameLayout(sortedColumn, sortedRow, wordOri, setPos);
        }
        // The board stays hidden until the player has said go.
        letterBoard.SetActive(wordsBagScript.hasPLayerSaidGo);
    }

    private void RunOnceInUpdate()
    {
        // First-frame work: animate the XP ring, start a pending reward-key or welcome FTUE, and
        // reopen single-player when another trivia word was requested.
        if (runOnce == 0)
        {
            StartCoroutine(PlayerXpRingFill());
            if (giveRewardKey)
            {
                StartCoroutine(FtueScript.Instance.ActivateKeyReward());
            }
            if (wordsBagScript.pickAnotherTrivia)
            {
                homeTimeAnimScript.PlaySinglePlayer();
                wordsBagScript.pickAnotherTrivia = false;
            }
            if (FtueScript.Instance.homeplayFtue)
            {
                StartCoroutine(FtueScript.Instance.WelcomeToJumbleTwist());
            }

            runOnce += 1;
        }
    }
    void Update()
    {
        // Order each frame: one-time setup, cloud merge, timed power effects, board setup when
        // requested, touch input while playing, then the opponent's progress.
        RunOnceInUpdate();
        MergeWithCloudData();

        //Extra Tile ActivateD
        
        if (isExtratile)
        {
            
            // While the extra slot is active, the timer shows the extratile icon. After 10 seconds
            // a letter sitting on the slot's original cell is swapped back to the slot's current
            // cell, the slot returns to its cell and is hidden, so the board regains its normal
            // cell count.
            powerUpTimer.SetActive(true);
            powerUpTimer.transform.GetChild(0).GetComponent<Image>().sprite = powerupsPrefab[4].GetComponent<SpriteRenderer>().sprite;
            Animator animator = powerUpTimer.GetComponent<Animator>();
            animator.SetFloat("duration", 0.1f);
            
            if (Time.time - extraTileStartTime > 10)
            {
                foreach (GameObject lettObj in letterObjects)
                {
                    if (lettObj.transform.localPosition == extraTilePos)
                    {
                        lettObj.transform.localPosition = emptyTiles[emptyTiles.Count - 1].transform.localPosition;
                        emptyTiles[emptyTiles.Count - 1].transform.localPosition = extraTilePos;
                    }
                }
                emptyTiles[emptyTiles.Count - 1].SetActive(false);
                isExtratile = false;
                powerUpTimer.SetActive(false);
            }
        }

        if (isPowerHungry)
        {

            // For 5 seconds each frame calls activatePower with a zero "none" weight, so any of
            // the first two slots that has no active particle is given a power.
            powerUpTimer.SetActive(true);
            Animator animator = powerUpTimer.GetComponent<Animator>();
            animator.SetFloat("duration", 0.2f);
            if (Time.time - powerHungryStartTime < 5)
            {
                activatePower(0, 100);
            }
            else
            {
                isPowerHungry = false;
                powerUpTimer.SetActive(false);
            }
        }
        //These boolean condotion cheks for game trigger for both normal and multiplayer games
        if (HomeTimeAnim.setUpGameboardOk && recMultiPlayerBoard && !setMultiPlayerBoard)
        {
            // Three cases: a received layout is built with receiveBoardPos; the host and
            // single-player both use sendBoardPos, which sends only when setMultiPlayerBoard is
            // set. setUpGameboardOk is cleared so the board is built once.
            generatePositions(receiveBoardPos);
            HomeTimeAnim.setUpGameboardOk = false;
            recMultiPlayerBoard = false;
        }
        else if (HomeTimeAnim.setUpGameboardOk && setMultiPlayerBoard && !recMultiPlayerBoard)
        {
            HomeTimeAnim.setUpGameboardOk = false;
            generatePositions(sendBoardPos);
            setMultiPlayerBoard = false;
        }
        else if (HomeTimeAnim.setUpGameboardOk && !setMultiPlayerBoard && !recMultiPlayerBoard)
        {
            HomeTimeAnim.setUpGameboardOk = false;
            generatePositions(sendBoardPos);
            setMultiPlayerBoard = false;
        }


        if (wordsBagScript.hasPLayerSaidGo)
        {
            // The advantage skill grants powers once, at the start of play.
            if (givePowerBegin < 1 && savSkilltree["advantage"] > 0)
            {
                givePowerBegin += 1;
                activatePowerBegin();

            }

            // Only the first touch is read, and it is raycast into 2D colliders from the main
            // camera.
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                Ray ray = Camera.main.ScreenPointToRay(touch.position);
                RaycastHit2D hit = Physics2D.GetRayIntersection(ray, 1000);
                if (touch.phase == TouchPhase.Began)
                {
                    // Start time for the long-press test in the Stationary branch.
                    startTime = Time.time;

                    if (hit)
                    {
                        tile1 = hit.collider.gameObject;
                        tile1Tag = tile1.tag;
                        OnRewardKeyTouch();
                        tempPosTile1 = tile1.transform.localPosition;
                        tile1Children = tile1.GetComponentsInChildren<Transform>(true);

                        if (tile1Tag == "emptySlot")
                        {
                            // For an empty slot, child 1 is its power and child 2 its particle;
                            // both are cached for a possible long press.
                            powerUpTile1 = tile1Children[1];
                            powerUpParticleTile1 = tile1Children[2];
                            powerUpParticleTile1Noise = powerUpParticleTile1.GetComponent<ParticleSystem>().noise;
                            pwrBarScript lockPopMessScript = lockPopUpMessage.GetComponent<pwrBarScript>();
                            lockPopMessScript.DisplayPowerUPDetailsOnTOuch();


                        }
                        // With a power pending, the slot whose particle noise is disabled is the
                        // one just activated, because the Stationary branch disables it on
                        // activation.
                        if (tile1 && powerUpActivated)
                        {
                            foreach (GameObject emptyTile in emptyTiles)
                            {
                                //find if the touchpower itself is active so as to exclude the power that has just been activated
                                Transform[] allTransforms = emptyTile.GetComponentsInChildren<Transform>(true);//starts from parent
                                ParticleSystem.NoiseModule powerParticleNoise = allTransforms[2].GetComponent<ParticleSystem>().noise;
                                Transform powerTransform = allTransforms[1];//when it gets activato by default it have power particle noise effect

                                //for long swap reverts back
                                if (powerTransform.name.Contains("longswap") && !powerParticleNoise.enabled)
                                {//allTransform array particle 2(not activated)for long swpa
                                    // Longswap exchanges the tapped tile with that slot, even if
                                    // they are not adjacent, costs one move, and re-enables the
                                    // slot colliders that PowerUpActivatedCollision turned off.
                                    StartCoroutine(MoveToPosition(tile1.transform, emptyTile.transform.localPosition, 0.23f));
                                    PlayAudio.Instance.playAudioInstance(14);//
                                    powerUpActivated = false;
                                    emptyTile.transform.localPosition = (tempPosTile1);//
                                    powerParticleNoise.enabled = true;
                                    allTransforms[2].gameObject.SetActive(false);
                                    totalMoves = totalMoves - 1;
                                    tile1 = null;

                                    movesText.text = totalMoves.ToString();

                                    foreach (GameObject emptySlotObject in emptyTiles)
                                    {
                                        emptySlotObject.GetComponent<BoxCollider2D>().enabled = true;
                                    }

                                }
                                else if (powerTransform.name.Contains("unravel") && !powerParticleNoise.enabled)
                                {
                                    // Unravel looks up the solved cell the player tapped. Only
                                    // cells that belong to letters have a clue letter: the word's
                                    // character for that cell.
                                    int indexOfClueLetterToSwap = boardPositionsOri.ToList().IndexOf(tempPosTile1);
                                    if (indexOfClueLetterToSwap < wordOri.Length)//coupllword might be higher than emtpylesslength so wordori>indexOfClueLetterToSwap
                                    {
                                        string clueLetter = (wordOri[indexOfClueLetterToSwap]).ToString();
                                        clueLetterOnboard = tile1.transform;
                                        foreach (GameObject letter in letterObjects)
                                        {
                                            Material letterMat = letter.GetComponent<SpriteRenderer>().material;
                                            // Tile names start with their character, and
                                            // "lettermat" marks a letter already shown as correct,
                                            // so the last matching letter not yet marked becomes
                                            // the clue.
                                            if (letter.name.Contains(clueLetter) && letterMat.name != "lettermat")
                                            {
                                                clueLetterOnboard = letter.transform;
                                            }
                                        }
                                        //add logic so the clue letter isnt the power tile itsef 
                                        if (clueLetterOnboard.localPosition != tempPosTile1)
                                        {
                                            // A three-way move: the tapped tile goes to the slot's
                                            // cell, the slot goes to the clue letter's cell, and
                                            // the clue letter goes to the tapped cell. It costs
                                            // one move.
                                            tile1.transform.localPosition = emptyTile.transform.localPosition;
                                            StartCoroutine(MoveToPosition(emptyTile.transform, clueLetterOnboard.transform.localPosition, 0.23f));
                                            StartCoroutine(MoveToPosition(clueLetterOnboard.transform, tempPosTile1, 0.23f));
                                            PlayAudio.Instance.playAudioInstance(14);
                                            powerUpActivated = false;
                                            tile1 = null;
                                            totalMoves = totalMoves - 1;
                                            movesText.text = totalMoves.ToString();
                                            foreach (GameObject emptySlot in emptyTiles)
                                            {
                                                emptySlot.tag = "emptySlot";
                                            }
                                            powerParticleNoise.enabled = true;
                                            allTransforms[2].gameObject.SetActive(false);
                                            foreach (GameObject emptySlotObject in emptyTiles)
                                            {
                                                emptySlotObject.GetComponent<BoxCollider2D>().enabled = true;
                                            }
                                        }
                                        else if (clueLetterOnboard.localPosition == tempPosTile1)
                                        {
                                            // The correct letter is already in the tapped cell, so
                                            // the power is spent without moving anything or
                                            // costing a move.
                                            powerUpActivated = false;
                                            foreach (GameObject emptySlot in emptyTiles)
                                            {
                                                emptySlot.tag = "emptySlot";
                                            }
                                            powerParticleNoise.enabled = true;
                                            allTransforms[2].gameObject.SetActive(false);
                                            foreach (GameObject emptySlotObject in emptyTiles)
                                            {
                                                emptySlotObject.GetComponent<BoxCollider2D>().enabled = true;
                                            }
                                        }


                                    }

                                }
                            }
                        }
                    }

                }
                else if (touch.phase == TouchPhase.Moved)
                {
                    // tile2 follows the finger; its children are cached only when it has more than
                    // two transforms, as an empty slot with a power and a particle does.
                    if (hit)
                    {
                        tile2 = hit.collider.gameObject;
                        tile2Tag = hit.collider.gameObject.tag;

                        tile2Children = tile2.GetComponentsInChildren<Transform>(true);
                        if (tile2Children.Length > 2)
                        {
                            tile2Pos = tile2.transform.localPosition;
                            powerUpTile2 = tile2Children[1];
                            powerUpParticleTile2 = tile2Children[2];
                            powerUpParticleTile2Noise = powerUpParticleTile2.GetComponent<ParticleSystem>().noise;
                        }


                    }
                    //five conditions i.e a: letter tile is suppossed move into a empty tile
                    //b: empty tile is supposed to mvoe into a letter tile
                    //c:d tile cant move on itself
                    RegularTileSwap();
                    // Switch needs two different letter tiles; tiles of the same letter share a
                    // name and are refused.
                    if (tile1 && tile2 && !tile1.name.Equals(tile2.name) && tile1Tag.Equals("letter") && tile2Tag.Equals("letter") && powerUpActivated)
                    {
                        foreach (GameObject emptyTile in emptyTiles)
                        {
                            //find if the touchpower itself is active so as to exclude the power that has just been activated
                            Transform[] allTransforms = emptyTile.GetComponentsInChildren<Transform>(true);//starts from parent
                            ParticleSystem.NoiseModule powerParticleNoise = allTransforms[2].GetComponent<ParticleSystem>().noise;
                            Transform powerTransform = allTransforms[1];//when it gets activato by default it have power particle noise effect                                                         
                            if (powerTransform.name.Contains("switch") && !powerParticleNoise.enabled)
                            {
                                tempPosTile1 = tile1.transform.localPosition;
                                tile2Pos = tile2.transform.localPosition;
                                // Adjacency means exactly one unit away horizontally or
                                // vertically. Contains uses exact equality, which works because
                                // MoveToPosition ends exactly on its target and
                                // EndAnimOnPowerTouch rounds nudged letters back onto whole cells.
                                Vector3 posNext = tile2Pos; posNext.x += 1.0f;
                                Vector3 posPrev = tile2Pos; posPrev.x -= 1.0f;
                                Vector3 posUp = tile2Pos; posUp.y += 1.0f;
                                Vector3 posDown = tile2Pos; posDown.y -= 1.0f;
                                Vector3[] posarr = new Vector3[4] { posNext, posPrev, posUp, posDown };

                                if (posarr.Contains(tempPosTile1))
                                {
                                    StartCoroutine(MoveToPosition(tile1.transform, tile2Pos, 0.23f));
                                    StartCoroutine(MoveToPosition(tile2.transform, tempPosTile1, 0.23f));
                                    //#^#^#^#^#^#^Runs the power animation as soon as it gives swicth in the swtich case.Power animation released#^#^#^#^#
                                    PlayAudio.Instance.playAudioInstance(14);
                                    totalMoves = totalMoves - 1;
                                    movesText.text = totalMoves.ToString();
                                    powerParticleNoise.enabled = true;
                                    allTransforms[2].gameObject.SetActive(false);
                                    powerUpActivated = false;
                                    movesText.text = totalMoves.ToString();
                                    foreach (var emptySlotObject in emptyTiles)
                                    {
                                        emptySlotObject.GetComponent<BoxCollider2D>().enabled = true;
                                    }
                                    tile1 = null;
                                    tile2 = null;

                                }

                            }
                        }
                    }
                }
                // Holding an empty slot that shows a power nudges its neighbours outward. After
                // half a second the power fires: its sprite is hidden and its particle noise is
                // turned off, which marks the slot as pending. The instant powers run here;
                // longswap, unravel and switch wait for the next touch.
                if (touch.phase == TouchPhase.Stationary)
                {
                    if (tile1 && tile1Tag == "emptySlot" && powerUpTile1.gameObject.activeSelf)
                    {
                        AnimateOnPowerTouch(tile1.transform.localPosition);
                        if (Time.time - startTime > 0.5)
                        {
                            StartCoroutine(PowerActivatedPartToPos());
                            PlayAudio.Instance.playAudioInstance(10);
                            SetUpQuest.hasPowerUsed = true;
                            powerUpActivated = true;
                            powerUpTile1.gameObject.SetActive(false);
                            powerUpParticleTile1Noise.enabled = false;
                            StartCoroutine(FtueScript.Instance.RandomPowerFtueLastLegAnim());
                            PowerUpActivatedCollision(powerUpTile1.name);

                            if (powerUpTile1.name.Contains("extraintellect"))
                            {
                                ExtraIntellectActivate();
                            }
                            else if (powerUpTile1.name.Contains("extratile"))
                            {
                                ExtraTileActivate();
                            }
                            else if (powerUpTile1.name.Contains("powerfree"))
                            {
                                PowerFreeActivate();
                            }
                            else if (powerUpTile1.name.Contains("powerexchange"))
                            {
                                PowerExchangeActivate();
                            }
                            else if (powerUpTile1.name.Contains("powerswap"))
                            {
                                ActivatePowerHungry();
                            }

                            EndAnimOnPowerTouch();
                        }

                    }
                }
                //on lifting up the power bar power from the screen before it could get activated
                if (touch.phase == TouchPhase.Ended && tile1 && tile1Tag == "emptySlot" && powerUpTile1.gameObject.activeSelf)
                {
                    // Letting go before activation snaps the neighbours back and puts the power
                    // sprite back on its particle's position.
                    EndAnimOnPowerTouch();
                    if (tile1Children[1].GetComponent<SpriteRenderer>().enabled)
                    {
                        tile1Children[1].localPosition = tile1Children[2].localPosition;
                    }
                }

            }

            //to check the word positio for3 color changes wjere initally all letters are checked for its decency
            if (isFirstRoundLetterCheck)
            {
                // Runs once per scene, after the player says go.
                checkWord(wordOri, letterBoard);
                isFirstRoundLetterCheck = false;
            }


            // The 'O' message has already set totalMoves to zero, so checkMovesNo shows the loss.
            if (hasOpponentWon)
            {
                checkMovesNo();
                hasOpponentWon = false;
            }
        }

        if (isProgrsUpdtMesgRecvd)
        {
            recordOpponentProgress();
        }
    }


    //POWER ANIMATION FUNCTIONS
    Vector3[] PowerTouchAnimTilesPos(Vector3 touchedTilePos)
    {
        // The eight neighbour offsets pushed 1.1 units out; the order matches
        // PowerTouchAnimEligibleTilesPos so index i pairs a cell with its nudged point.
        Vector3 NW = touchedTilePos; NW.x += -1.1f; NW.y += 1.1f;
        Vector3 N = touchedTilePos; N.y += 1.1f;
        Vector3 NE = touchedTilePos; NE.x += 1.1f; NE.y += 1.1f;
        Vector3 W = touchedTilePos; W.x += -1.1f;
        Vector3 E = touchedTilePos; E.x += 1.1f;
        Vector3 SW = touchedTilePos; SW.x += -1.1f; SW.y += -1.1f;
        Vector3 S = touchedTilePos; S.y += -1.1f;
        Vector3 SE = touchedTilePos; SE.x += 1.1f; SE.y += -1.1f;
        Vector3[] boardPositionToAnimOntap = new Vector3[8] { NW, N, NE, W, E, SW, S, SE };//all positions;    
        return boardPositionToAnimOntap;

    }
    Vector3[] PowerTouchAnimEligibleTilesPos(Vector3 touchedTilePos)
    {
        // The eight grid neighbours, one unit away, including diagonals.
        Vector3 NW = touchedTilePos; NW.x += -1f; NW.y += 1f;
        Vector3 N = touchedTilePos; N.y += 1f;
        Vector3 NE = touchedTilePos; NE.x += 1f; NE.y += 1f;
        Vector3 W = touchedTilePos; W.x += -1f;
        Vector3 E = touchedTilePos; E.x += 1f;
        Vector3 SW = touchedTilePos; SW.x += -1f; SW.y += -1f;
        Vector3 S = touchedTilePos; S.y += -1f;
        Vector3 SE = touchedTilePos; SE.x += 1f; SE.y += -1f;
        Vector3[] boardPositionToAnimOntap = new Vector3[8] { NW, N, NE, W, E, SW, S, SE };//all positions
        return boardPositionToAnimOntap;

    }

    void AnimateOnPowerTouch(Vector3 tilePos)
    {
        // Only letters exactly on a neighbour cell move. Once pushed to 1.1 they no longer match a
        // key, so repeated Stationary frames do not push them further.
        Vector3[] excludingTileposition = PowerTouchAnimEligibleTilesPos(tilePos);
        Vector3[] includingTilePosition = PowerTouchAnimTilesPos(tilePos);
        Dictionary<Vector3, Vector3> boardPositionForPowerTouchAnim = new Dictionary<Vector3, Vector3>();
        for (int i = 0; i < excludingTileposition.Length; i++)
        {
            boardPositionForPowerTouchAnim.Add(excludingTileposition[i], includingTilePosition[i]);
        }
        foreach (GameObject gameOb in letterObjects)
        {
            Vector3 localPosAround = gameOb.transform.localPosition;
            if (boardPositionForPowerTouchAnim.ContainsKey(localPosAround))
            {
                StartCoroutine(MoveToPosition(gameOb.transform, boardPositionForPowerTouchAnim[localPosAround], 0.1f));
            }
        }
    }
    void EndAnimOnPowerTouch()
    {
        // Rounds each letter to the nearest whole cell; (1.1, 1.1, 0) becomes (1, 1, 0). Each move
        // ends in checkWord, so a nudged letter counts as out of place until it is rounded back.
        foreach (GameObject gameOb in letterObjects)
        {
            Vector3 localpos = gameOb.transform.localPosition;
            Vector3 roundedPos = new Vector3 { x = Mathf.Round(localpos.x), y = Mathf.Round(localpos.y), z = Mathf.Round(localpos.z) };
            StartCoroutine(MoveToPosition(gameOb.transform, roundedPos, 0.1f));

        }
    }

    IEnumerator MoveCameraRandom()
    {
        while (true)
        {
            // Pans the camera forever from a random x between -4.8 and 27.7 to 58.1. The duration
            // is 200 - 200 * (xpos + 4.8) / 65: a start at 27.7 takes 100 seconds, and a start at
            // -4.8 divides 65 by zero, which for floats gives infinity and so 200 seconds.
            float xpos = UnityEngine.Random.Range(-4.8f, 27.7f);
            float xToxDiff = xpos - -4.8f;
            float xToYDiff = 65;
            float newDistFraction = xToYDiff / xToxDiff;
            float originalTime = 200;
            float timeToMove = originalTime - (originalTime / newDistFraction);
            Vector3 position = new Vector3(58.1f, 0, 0);
            Vector3 currentPos = new Vector3(xpos, 0, 0);
            float t = 0f;
            while (t < 1)
            {
                t += Time.deltaTime / timeToMove;
                Camera.main.transform.localPosition = Vector3.Lerp(currentPos, position, t);
                yield return null;
            }
        }
    }


    /// <summary>
    /// isExtratile and isPowerHungry turn on the timed effects handled in Update, and
    /// powerHungryStartTime starts the 5-second window.
    /// </summary>
    bool isExtratile = false;
    bool isPowerHungry = false;
    float powerHungryStartTime;
    public GameObject powerUpTimer;
    public void ActivatePowerHungry()
    {

        // This power acts through the Update timer rather than a second touch, so the pending flag
        // is cleared at once.
        powerUpParticleTile1.gameObject.SetActive(false);
        powerHungryStartTime = Time.time;
        isPowerHungry = true;
        powerUpActivated = false;
    }
    public void PowerUpActivatedCollision(string name)
    {
        // Longswap and switch disable the empty slots' colliders so the next raycast hits letters
        // instead of slots; the handlers that spend these powers turn them back on.
        if (name.Contains("longswap"))
        {
            FtueScript.Instance.FtuePowerBarHandAnimation();
            foreach (var empSlots in emptyTiles)
            {
                empSlots.GetComponent<BoxCollider2D>().enabled = false;
            }
        }
        else if (name.Contains("switch"))
        {
            foreach (var empSlots in emptyTiles)
            {
                empSlots.GetComponent<BoxCollider2D>().enabled = false;
            }
        }
    }

    void RegularTileSwap()
    {
        // A letter dragged onto an empty slot one cell away moves into the slot's cell, the slot
        // jumps to the letter's old cell, and there is a 95/5 draw for a new power. Nulling both
        // tiles keeps the rest of the drag from moving them again.
        if (tile1 && tile1Tag.Equals("letter") && tile2 && tile2Tag.Equals("emptySlot") && !powerUpActivated)
        {
            Vector3 posNext = tile2Pos; posNext.x += 1.0f;
            Vector3 posPrev = tile2Pos; posPrev.x -= 1.0f;
            Vector3 posUp = tile2Pos; posUp.y += 1.0f;
            Vector3 posDown = tile2Pos; posDown.y -= 1.0f;
            Vector3[] posarr = new Vector3[4] { posNext, posPrev, posUp, posDown };
            if (posarr.Contains(tempPosTile1))
            {
                StartCoroutine(MoveToPosition(tile1.transform, tile2Pos, 0.23f));
                PlayAudio.Instance.playAudioInstance(14);
                tile2.transform.localPosition = (tempPosTile1);
                activatePower(95, 5);
                totalMoves = totalMoves - 1;
                movesText.text = totalMoves.ToString();
                tile1 = null;
                tile2 = null;
            }
        }
    }
    void OnRewardKeyTouch()
    {
        // Each reward key works once: its collider is turned off and its own animation speed is
        // set.
        if (tile1.name == "blueKey3star")
        {
            tile1.GetComponent<BoxCollider2D>().enabled = false;
            PlayAudio.Instance.playAudioInstance(5);
            Animator key3d3starAnimation = key3d3star.GetComponent<Animator>();
            buttonsManager buttonScript = this.gameObject.GetComponent<buttonsManager>();
            key3d3starAnimation.SetInteger("speed", 3);
            buttonScript.settingsClick(_settings);


        }
        else if (tile1.name == "blueKeyLvlup")
        {
            tile1.GetComponent<BoxCollider2D>().enabled = false;
            PlayAudio.Instance.playAudioInstance(5);
            Animator key3dlvlupAnimation = key3dlvlup.GetComponent<Animator>();
            buttonsManager buttonScript = this.gameObject.GetComponent<buttonsManager>();
            key3dlvlupAnimation.SetInteger("speed", 4);
            buttonScript.settingsClick(_settings);
        }
        //for disable reward request
        isRewardKeyActive = false;
    }



    /// <summary>
    /// Refills the power bag with unlocked powers' icons, whatever the battery count, and sends a
    /// particle from the used slot to every bag slot not showing the lock or battery sprite; each
    /// particle turns on its slot's child effect when it arrives. The slot colliders are turned
    /// back on and the pending flag is cleared.
    /// </summary>
    public void PowerFreeActivate()
    {
        Vector3 initPos = powerUpParticleTile1.transform.position;
        pwrBarScript lockPopMessScript = lockPopUpMessage.GetComponent<pwrBarScript>();
        List<GameObject> powerObjects = UnlockedPowers();
        int powerBagLength = 4;
        if (powerObjects.Count < 4)
        {
            powerBagLength = powerObjects.Count;
        }
        for (int i = 0; i < powerBagLength; i++)
        {
            powerBagLocks[i].GetComponent<Image>().sprite = powerObjects[i].GetComponent<SpriteRenderer>().sprite;
            powerBagLocks[i].GetComponent<Button>().onClick.RemoveAllListeners();
            powerBagLocks[i].GetComponent<Button>().onClick.AddListener(() => lockPopMessScript.onPowerTouch());
        }
        foreach (GameObject powerObjs in powerBagLocks)
        {
            string imageObj = powerObjs.GetComponent<Image>().sprite.name;
            if (imageObj != "lock" && imageObj != "battery")
            {
                GameObject clonePowPart = Instantiate(addmovepart);
                Vector3 powBagImgPos = powerObjs.transform.position;
                GameObject powerbarImgPart = powerObjs.transform.GetChild(0).gameObject;
                StartCoroutine(MoveFreePowerPartToPosition(clonePowPart, initPos, powBagImgPos, 1.5f, powerbarImgPart));
            }
        }

        powerUpParticleTile1.gameObject.SetActive(false);

        foreach (var empSlots in emptyTiles)
        {
            empSlots.GetComponent<BoxCollider2D>().enabled = true;
        }
        powerUpActivated = false;
        tile1 = null;


    }

    public void ExtraIntellectActivate()
    {
        Vector3 initPos = powerUpParticleTile1.transform.localPosition;
        Vector3 finalPos = moveNumBall.transform.localPosition;
        // MovePartToPosition adds the extra move only when the particle reaches the moves counter.
        StartCoroutine(MovePartToPosition(addmovepart, initPos, finalPos, 1.5f));
        powerUpParticleTile1.gameObject.SetActive(false);

        foreach (var empSlots in emptyTiles)
        {
            empSlots.GetComponent<BoxCollider2D>().enabled = true;
        }
        powerUpActivated = false;
        tile1 = null;
    }
    public void ExtraTileActivate()
    {
        // Shows the hidden last slot and records its cell and the start time; Update withdraws it
        // after 10 seconds, and shuffledPowerItem leaves extratile out while it is active.
        GameObject extraEmptyTile = emptyTiles[emptyTiles.Count - 1];
        extraEmptyTile.SetActive(true);
        powerUpParticleTile1.gameObject.SetActive(false);

        extraTilePos = extraEmptyTile.transform.localPosition;
        isExtratile = true;
        extraTileStartTime = Time.time;
        powerUpActivated = false;
    }

    public void PowerExchangeActivate()
    {
        foreach (var emptyOBj in emptyTiles)
        {
            // Every empty slot whose name differs from the activated power's name gets a random
            // power prefab's sprite on the slot itself.
            if (emptyOBj.name != powerUpTile1.name)
            {
                emptyOBj.GetComponent<SpriteRenderer>().sprite = powerupsPrefab[UnityEngine.Random.Range(0, powerupsPrefab.Length)].GetComponent<SpriteRenderer>().sprite;
            }
        }
        powerUpParticleTile1Noise.enabled = true;
        powerUpParticleTile1.gameObject.SetActive(false);
        powerUpActivated = false;
    }

    public IEnumerator ShowHelpingHandWhenOutOfMoves()
    {
        // Points at the continue option for 4 seconds.
        helpingHand.SetActive(true);
        PlayAudio.Instance.playAudioInstance(20);
        helpingHand.transform.localPosition = new Vector2(185, -408);
        yield return new WaitForSeconds(4);
        helpingHand.SetActive(false);
    }
    public IEnumerator ShowHelpingHandWhenOutOfPower()
    {
        StopCoroutine("ShowHelpingHandWhenOutOfPower");
        helpingHand.SetActive(true);
        PlayAudio.Instance.playAudioInstance(20);
        helpingHand.transform.localPosition = new Vector2(185, -408);
        // At 200 credits or more the hand points at a different spot.
        if (savPlayerStats["credits"] > 199)
        {
            helpingHand.transform.localPosition = new Vector2(-107, -413.2f);
        }
        yield return new WaitForSeconds(3.5f);
        helpingHand.SetActive(false);

    }

    public void checkMovesNo()
    {
        // During the random-power FTUE the budget is held at 10, and level-1 players are reset to
        // 13 when one move is left, so they cannot run out.
        if (FtueScript.Instance.randomPowerFtue && FtueScript.Instance.randomPowerFtue.activeSelf)
        {
            totalMoves = 10;
            return;
        }
        if (savPlayerStats["level"] < 2 && totalMoves == 1)
        {
            totalMoves = 13;
            return;
        }
        if (totalMoves < 0)
        {
            totalMoves = 0;
        }
        // Runs the first time moves hit zero while unsolved: fails the quest, logs the failure and
        // blocks the slots. Multiplayer shows the opponent's win and leaves the room; single
        // player offers the continue prompt. movesOverCycle keeps repeated calls from the
        // animations that finish later from doing this again.
        if (totalMoves <= 0 && movesOverCycle < 1 && !isPuzzleSolved)
        {
            SetUpQuest.questScript.TrackQuestProgress("word", 0);//noword
            uRoutOfmoves.SetActive(true);

            hasWatchedAdOrLevelFaild = true;
            FirebaseAnalytics.LogEvent("failed_level_" + savPlayerStats["level"].ToString());
            adPop.SetActive(false);
            foreach (var emptySlotObject in emptyTiles)//blocks the eply acces and wnats a separtate swap
            {
                emptySlotObject.GetComponent<BoxCollider2D>().enabled = false;
            }
            secondLook.SetActive(false);
            movesOverCycle += 1;
            if (isMultiplayerGame)
            {
                uRoutOfmoves.SetActive(false);
                letterBoard.SetActive(false);
                opponetWon.SetActive(true);//you gotta let the opponetn know that you have won
                opponetWon.GetComponentInChildren<Text>().text = (opponetName.GetComponent<Text>().text) + " Won The Game!";
                FirebaseAnalytics.LogEvent("Multiplayer_game_Lost_" + savPlayerStats["level"].ToString());
                nextButton.SetActive(true);
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    UnityIOSBridge.LeaveIosMultiplayer();
                }
                GooglePlayGames.PlayGamesPlatform.Instance.RealTime.LeaveRoom();
            }
            else if (conitunegamewatchad != null)
            {
                conitunegamewatchad.SetActive(true);
                StartCoroutine(ShowHelpingHandWhenOutOfMoves());
            }
        }
        else if (totalMoves > 0 && movesOverCycle > 0 && !isPuzzleSolved)
        {
            // Moves were given back after running out, so the board is unblocked and the prompts
            // are hidden.
            movesOverCycle = 0;
            uRoutOfmoves.SetActive(false);
            foreach (var emptySlotObject in emptyTiles)//blocks the eply acces and wnats a separtate swap
            {
                emptySlotObject.GetComponent<BoxCollider2D>().enabled = true;
            }
            secondLook.SetActive(false);
            conitunegamewatchad.SetActive(false);
            movesText.text = totalMoves.ToString();
        }


    }
    public void ExitGameNoHeart()
    {
        // Only acts during play; leaving costs a heart through EndgameNoAd.
        if (wordsBagScript.hasPLayerSaidGo)
        {
            HomeTimeAnim.isChallengeOn = false;
            EndgameNoAd();
        }
    }
    public void SetGameOActive(GameObject hrt)
    {
        // Only shows hrt while a game is in progress.
        if (wordsBagScript.hasPLayerSaidGo)
        {
            hrt.SetActive(true);
        }
    }
    public void EndgameNoAd()
    {
        // Multiplayer games cost no heart.
        if (isMultiplayerGame)
        {
            return;
        }
        HomeTimeAnim.isChallengeOn = false;
        movesText.text = totalMoves.ToString();
        int currentHeart = savPlayerStats["hearts"];
        // From 1 or 2 hearts one is lost and regeneration keeps its current timestamp; from a full
        // 3 the timer restarts now. With 0 hearts nothing is taken. The win streak is reset either
        // way.
        if (currentHeart > 0 && currentHeart < 3)
        {
            currentHeart -= 1;
            savPlayerStats["hearts"] = currentHeart;
            setHeartTimer();
        }
        else if (currentHeart == 3)
        {
            currentHeart -= 1;
            savPlayerStats["hearts"] = currentHeart;
            string timeStamp = DateTime.Now.ToString("yyyyMMddHHmm");
            savPlayerHeartTimer = timeStamp;
            setHeartTimer();
        }
        if (savWinStreakBonus > 0)
        {
            savWinStreakBonus = 0;
        }

    }

    public Dictionary<char, List<Vector2>> LetterPositionDict()
    {
        // Maps each letter to all of its solved cells, so a repeated letter is correct in any of
        // them; "EGG" gives E at cell 0 and G at cells 1 and 2.
        Dictionary<char, List<Vector2>> letterPositions = new Dictionary<char, List<Vector2>>();
        for (int i = 0; i < wordOri.Length; i++)
        {
            char solutionLetter = wordOri[i];
            if (!letterPositions.ContainsKey(solutionLetter))
            {
                letterPositions.Add(solutionLetter, new List<Vector2>());
            }
            letterPositions[solutionLetter].Add(releventBoardPositions[i]);
        }
        return letterPositions;
    }

    IEnumerator ScoreMultiply()
    {
        explosion.SetActive(true);
        explosion.transform.position = letterObjects[UnityEngine.Random.Range(0, letterObjects.Count)].transform.position;
        foreach (var lo in letterObjects)
        {
           // Adds 1 to the multiplier per letter, or 2 outside easy mode, where the letters also
           // switch to the correct material. The popup appears at x within ±50 and y from 0 to
           // 100, once a second.
           gameScore.scoreMultiplier += 1;
            string utext = "+1x Score";
            if (!donotDestroy.gameModeEasy)
            {
                gameScore.scoreMultiplier += 1;
                utext = "+2x Score";
                SpriteRenderer rendererLetter = lo.GetComponent<SpriteRenderer>();
                rendererLetter.material = correctLetterMat;
            }
            powerupredemtion.SetActive(true);
            int signInt = 1;
            if (UnityEngine.Random.Range(0, 2) == 1)
            {
                signInt *= -1;
            }
            powerupredemtion.GetComponentInChildren<Text>().text = utext;
            powerupredemtion.transform.localPosition = new Vector2(UnityEngine.Random.Range(0f, 50f) * signInt, UnityEngine.Random.Range(0f, 100f));
            PlayAudio.Instance.playAudioInstance(19);
            yield return new WaitForSeconds(1f);
            powerupredemtion.SetActive(false);

        }
        explosion.SetActive(false);
    }

    IEnumerator LetterColorAnim(SpriteRenderer rendererLetter)
    {

        // Flashes three times (0.3 s on, 0.05 s off), then keeps the correct material renamed
        // "lettermat", the marker that checkWord and unravel test.
        for (int i = 0; i < 3; i++)
        {
            rendererLetter.material = correctLetterMat;
            yield return new WaitForSeconds(0.3f);
            rendererLetter.material = defaultSpriteMat;
            yield return new WaitForSeconds(0.05f);
        }
        rendererLetter.material = correctLetterMat;
        rendererLetter.material.name = "lettermat";
    }
    public void checkWord(string wordOri, GameObject letterBoard)
    {
        int matched = 0;
        progressByteList = new List<byte>();
        progressByteList.Add((byte)'U');
        for (int i = 0; i < letterObjects.Count; i++)
        {
            GameObject letterGameObject = letterObjects[i];
            SpriteRenderer rendererLetter = letterGameObject.GetComponent<SpriteRenderer>();
            // Each letter sprite name must be one character and one of wordOri's letters, or the
            // conversion or the dictionary lookup throws; the position cast to Vector2 drops z.
            char letter = Convert.ToChar(rendererLetter.sprite.name);
            Vector2 position = letterGameObject.transform.localPosition;
            Animator animatorLetter = letterGameObject.GetComponent<Animator>();
            Dictionary<char, List<Vector2>> letterDictionary = LetterPositionDict();
            if (letterDictionary[letter].Contains(position))
            {
                // In easy mode a newly placed letter plays the colour animation; a letter that has
                // left its cell loses the correct material again.
                if (donotDestroy.gameModeEasy && rendererLetter.material.name != "lettermat")
                {
                    animatorLetter.runtimeAnimatorController = letterAnimator;
                    animatorLetter.SetFloat("speed", 1);
                    StartCoroutine(LetterColorAnim(rendererLetter));
                }
                else
                {
                    if (blueLetters[i] != "green")
                    {
                        blueLetters[i] = "green";
                        
                    }
                }
                progressByteList.Add((byte)letter);
                matched++;
            }
            else if (donotDestroy.gameModeEasy && rendererLetter.material.name == "lettermat")
            {//use the material instead of the active state for toggling between
                rendererLetter.material = defaultSpriteMat;
            }

        }
        FtueScript.Instance.PromptToUsePowerWhenCorneredInLevel2();//FTUE one
        //Sending multiplayer data is taking place here
        if (isMultiplayerGame)
        {
            // Progress is sent after every check, so the opponent's row always matches the latest
            // board.
            byte[] progressByte = progressByteList.ToArray();
            bool reliable = true;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                UnityIOSBridge.SentMultiplayerMessageToIOs(progressByte);
            }
            GooglePlayGames.PlayGamesPlatform.Instance.RealTime.SendMessage(reliable, opponentW, progressByte);
        }
        //when the level is passe
        if (matched == wordOri.Length && !isPuzzleSolved)
        {
            // Runs once when every letter is in place: plays the sound, counts the quest, saves
            // the solved word in single player, starts the score and reward coroutines, and tells
            // the opponent in multiplayer.
            PlayAudio.Instance.playAudioInstance(0);
            isPuzzleSolved = true;
            if (questTracking == 0)
            {
                SetUpQuest.questScript.TrackQuestProgress("word",1);
                questTracking += 1;
            }
            if (!isMultiplayerGame)
            {
                challenge.solvedWordList.Add(word);
                saveLoadManager.SaveWordList();
                HomeTimeAnim.isChallengeOn = false;
            }
            
            StartCoroutine(ScoreMultiply());
            adPop.SetActive(false);
            if (isMultiplayerGame)
            {
                FirebaseAnalytics.LogEvent("Multiplayer_game_Won_" + savPlayerStats["level"].ToString());
                opponent.SetActive(false);
                savPlayerStats["credits"] = savPlayerStats["credits"] + 50;
                byte[] progressByte = progressByteList.ToArray();

                // The tag 'O' tells the opponent that this player won; its handler sets the
                // opponent's moves to zero.
                progressByte[0] = (byte)'O';

                bool reliable = true;
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    UnityIOSBridge.SentMultiplayerMessageToIOs(progressByte);
                }
                GooglePlayGames.PlayGamesPlatform.Instance.RealTime.SendMessage(reliable, opponentW, progressByte);
            }
            // With the morecoins skill each win extends the streak.
            if (savSkilltree["morecoins"] > 0)
            {
                savWinStreakBonus += 1;
                activateWinStreakBonus();
            }
            // Remaining moves over the integer budget from word length times totalMovesFraction.
            // Example: 5 letters and a fraction of 2 give 10; 7 left gives 0.7, the exceptional
            // praise; 4 left gives 0.4, the normal praise; 3 left gives 0.3, no praise.
            float perMovesExpended = (float)totalMoves / (int)(gameController.wordOri.Length * HomeTimeAnim.totalMovesFraction);
            if (perMovesExpended > 0.65)
            {
                movesExpended.SetActive(true);
                movesExpended.GetComponentInChildren<Text>().text = kudosExceptional();
            }
            else if (perMovesExpended > 0.3)
            {
                movesExpended.SetActive(true);
                movesExpended.GetComponentInChildren<Text>().text = kudosNormal();
            }
            StartCoroutine(redeemPower());
            FirebaseAnalytics.LogEvent("passed_level_" + savPlayerStats["level"].ToString());
            FtueScript.Instance.StopAllCoroutinesOnFtueScript();
        }
    }
    private bool AnimatorIsPlaying(Animator animator)
    {
        // Compares the state's clip length with its normalizedTime on layer 0.
        if (animator.GetCurrentAnimatorStateInfo(0).length >
            animator.GetCurrentAnimatorStateInfo(0).normalizedTime)
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    void CheckWinStreakBonusTimer()//only 30 secs to keep the streak alive
    {
        // A streak with no timer, or one not refreshed within 30 seconds of Time.time, is lost;
        // the timer is static, so it carries over between scene loads.
        if (winStreakBonusTimer == 0)
        {
            savWinStreakBonus = 0;
        }
        else if (Time.time - winStreakBonusTimer > 30)
        {
            savWinStreakBonus = 0;
        }
    }
    void activateWinStreakBonus()
    {
        // Above 7 wins, the morecoins level picks a bonus tier and rewrites the streak value (8,
        // 10, 12.5, 15.5 or 20), which keeps it at that tier on later wins. A morecoins level
        // outside 1 to 5 leaves the text empty.
        if (savWinStreakBonus > 7)
        {
            winStreakBonusTimer = Time.time;//saving on each win streak
            winStrkBonus.SetActive(true);
            string bonus = string.Empty;
            if (savSkilltree["morecoins"] == 1)
            {
                winStrkBonus.transform.GetChild(1).gameObject.GetComponent<Image>().fillAmount = 0.8f;
                bonus = "Bonus: +80% Credits";
                savWinStreakBonus = 8;
            }
            else if (savSkilltree["morecoins"] == 2)
            {
                winStrkBonus.transform.GetChild(1).gameObject.GetComponent<Image>().fillAmount = 1;
                bonus = "Bonus: +100% Credits";
                savWinStreakBonus = 10;
            }
            else if (savSkilltree["morecoins"] == 3)
            {
                winStrkBonus.transform.GetChild(1).gameObject.GetComponent<Image>().fillAmount = 1;
                bonus = "Bonus: +125% Credits";
                savWinStreakBonus = 12.5f;
            }
            else if (savSkilltree["morecoins"] == 4)
            {
                winStrkBonus.transform.GetChild(1).gameObject.GetComponent<Image>().fillAmount = 1;
                bonus = "Bonus: +155% Credits";
                savWinStreakBonus = 15.5f;
            }
            else if (savSkilltree["morecoins"] == 5)
            {
                winStrkBonus.transform.GetChild(1).gameObject.GetComponent<Image>().fillAmount = 1;
                bonus = "Bonus: +200% Credits";
                savWinStreakBonus = 20;
            }
            winStrkBonus.transform.GetChild(0).gameObject.GetComponent<Text>().text = bonus;
        }
        else if (savWinStreakBonus > 0)
        {
            // Below the tier, each win is worth 10%: 3 wins fill 0.3 of the bar and show +30%.
            winStreakBonusTimer = Time.time;
            winStrkBonus.SetActive(true);
            winStrkBonus.transform.GetChild(1).gameObject.GetComponent<Image>().fillAmount = 0.1f * savWinStreakBonus;
            winStrkBonus.transform.GetChild(0).gameObject.GetComponent<Text>().text = "Bonus: +" + savWinStreakBonus * 10 + "% Credits";
        }
    }
    public IEnumerator popMoveBall()
    {
        // Pulses the move counter for 0.06 seconds.
        Animator popBall = moveNumBall.GetComponent<Animator>();
        popBall.SetBool("popNow", true);

        yield return new WaitForSeconds(0.06f);
        popBall.SetBool("popNow", false);
    }
    IEnumerator MoveToPosition(Transform transform, Vector3 position, float timeToMove)
    {
        // Every tile move ends with checkWord and then checkMovesNo, so scoring and move limits
        // are judged after the animation, not when the swap is decided. Lerp clamps t to 1, so the
        // last frame lands exactly on the target.
        StartCoroutine(popMoveBall());
        Vector3 currentPos = transform.localPosition;
        float t = 0f;
        while (t < 1)
        {
            t += Time.deltaTime / timeToMove;
            transform.localPosition = Vector3.Lerp(currentPos, position, t);
            yield return null;

        }
        checkWord(wordOri, letterBoard);
        checkMovesNo();
    }

    IEnumerator PowerActivatedPartToPos()
    {
        //this function is takeing from pwerBarscript TO avoid null reference errors
        Vector3 finalPos = new Vector3(-139.5f, -54.5f, -239.6f);
        GameObject clone = Instantiate(addmovepart);
        // tile1 is read before the first yield, which runs during StartCoroutine, so it must still
        // be set when this starts.
        Vector3 currentPowPos = tile1.transform.position;
        clone.SetActive(true);
        float timeToMove = 3f;
        float t = 0f;
        while (t < 1)
        {
            t += Time.deltaTime / timeToMove;
            clone.transform.position = Vector3.Lerp(currentPowPos, finalPos, t);
            yield return null;

        }
        Destroy(clone);
    }
    IEnumerator MovePartToPosition(GameObject gameob, Vector3 currentPos, Vector3 position, float timeToMove)
    {
        // Moves the shared addmovepart object rather than a clone and adds one move when it
        // arrives.
        PlayAudio.Instance.playAudioInstance(3);
        gameob.SetActive(true);
        float t = 0f;
        while (t < 1)
        {
            t += Time.deltaTime / timeToMove;
            gameob.transform.localPosition = Vector3.Lerp(currentPos, position, t);
            yield return null;

        }
        totalMoves += 1;
        movesText.text = totalMoves.ToString();
        gameob.SetActive(false);
    }
    IEnumerator MoveFreePowerPartToPosition(GameObject gameob, Vector3 currentPos, Vector3 position, float timeToMove, GameObject pwrPart)
    {
        // Moves a clone in world space, destroys it on arrival and turns on the bag slot's effect.
        PlayAudio.Instance.playAudioInstance(3);
        gameob.SetActive(true);
        float t = 0f;
        while (t < 1)
        {
            t += Time.deltaTime / timeToMove;
            gameob.transform.position = Vector3.Lerp(currentPos, position, t);
            yield return null;

        }
        Destroy(gameob);
        pwrPart.SetActive(true);
    }
    public void setHeartTimer()
    {
        // Each 30 minutes since the timestamp restores a heart, up to 3. Example: 1 heart after 45
        // minutes becomes 2, with 15 minutes to the next; 0 hearts after 95 minutes becomes 3 and
        // shows "FULL".
        DateTime lastTime = DateTime.ParseExact(savPlayerHeartTimer, "yyyyMMddHHmm", null);

        DateTime currentTime = System.DateTime.Now;

        TimeSpan diff = currentTime.Subtract(lastTime);

        double diffInMin = diff.TotalMinutes;
        int heartsBefore = savPlayerStats["hearts"];
        if (savPlayerStats["hearts"] == 2 && diffInMin > 29)
        {
            savPlayerStats["hearts"] = 3;
            timeToNextHrt = "FULL";
        }
        else if (savPlayerStats["hearts"] == 2 && diffInMin < 29)
        {
            timeToNextHrt = Mathf.Round(30 - (float)diffInMin).ToString();
        }
        else if (savPlayerStats["hearts"] == 1 && diffInMin < 29)
        {
            timeToNextHrt = Mathf.Round(30 - (float)diffInMin).ToString();
        }
        else if (savPlayerStats["hearts"] == 1 && diffInMin > 29 && diffInMin < 60)
        {
            savPlayerStats["hearts"] = 2;
            timeToNextHrt = Mathf.Round(60 - (float)diffInMin).ToString();
        }
        else if (savPlayerStats["hearts"] == 1 && diffInMin > 59)
        {
            savPlayerStats["hearts"] = 3;
            timeToNextHrt = "FULL";
        }
        else if (savPlayerStats["hearts"] == 0 && diffInMin < 30)
        {
            timeToNextHrt = Mathf.Round(30 - (float)diffInMin).ToString();
        }
        else if (savPlayerStats["hearts"] == 0 && diffInMin > 29 && diffInMin < 60)
        {
            savPlayerStats["hearts"] = 1;
            timeToNextHrt = Mathf.Round(60 - (float)diffInMin).ToString();
        }
        else if (savPlayerStats["hearts"] == 0 && diffInMin > 59 && diffInMin < 90)
        {
            savPlayerStats["hearts"] = 2;
            timeToNextHrt = Mathf.Round(90 - (float)diffInMin).ToString();
        }
        else if (savPlayerStats["hearts"] == 0 && diffInMin > 89)
        {
            savPlayerStats["hearts"] = 3;
            timeToNextHrt = "FULL";
        }
        else if (savPlayerStats["hearts"] == 3)
        {
            timeToNextHrt = "FULL";
        }
        else if (savPlayerStats["hearts"] > 3)
        {
            savPlayerStats["hearts"] = 3;
            timeToNextHrt = "FULL";
        }
        // When hearts were gained but are not full, the timestamp moves forward 30 minutes per
        // heart, so the remaining part of the period carries over. From 0 hearts at 70 minutes, 2
        // hearts are gained, the timestamp moves 60 minutes, and the next heart is 20 minutes
        // away.
        if (savPlayerStats["hearts"] > heartsBefore && savPlayerStats["hearts"] < 3)
        {
            savPlayerHeartTimer = lastTime.AddMinutes(30 * (savPlayerStats["hearts"] - heartsBefore)).ToString("yyyyMMddHHmm");
        }
        // Pads minutes to a clock form: "15" becomes "0:15" and "7" becomes "0:07"; "FULL" is left
        // as it is.
        if (timeToNextHrt.Length == 2)
        {
            timeToNextHrt = "0:" + timeToNextHrt;
        }
        else if (timeToNextHrt.Length == 1)
        {
            timeToNextHrt = "0:0" + timeToNextHrt;
        }
        heartsCount.GetComponent<Text>().text = savPlayerStats["hearts"].ToString();
        heartsTimer.GetComponent<Text>().text = timeToNextHrt;
        hCount.GetComponent<Text>().text = savPlayerStats["hearts"].ToString();
        hTimer.GetComponent<Text>().text = timeToNextHrt + "m";
        if (timeToNextHrt == "FULL")
        {
            hTimer.GetComponent<Text>().text = timeToNextHrt;
        }
    }
    public IEnumerator checkHeart()
    {
        while (true)
        {
            // Re-runs the heart check every 50 seconds for the life of the scene.
            setHeartTimer();
            
            yield return new WaitForSeconds(5 * 10);//pefroms once every 50 secs giving the time for all the function to perform
        }
    }

    void activatePower(int noneFra, int powerFra)
    {
        // Only the first two slots are considered. Each draw uses the none and power weights; at
        // most one slot is filled per call, only a slot whose particle is off, and never while the
        // FTUE power object exists.
        int reactivateEmpty = 0;
        foreach (var emptySlot in emptyTiles.Take(2))
        {
            Transform[] allTransforms = emptySlot.GetComponentsInChildren<Transform>(true);//starts from parent
            string powername = shuffledPowerItem(noneFra, powerFra);
            if (powername != "none" && !allTransforms[2].gameObject.activeSelf && reactivateEmpty < 1 && !FtueScript.Instance.ftuePwrObj)
            {
                // Fixed prefab indexes for the known powers, with any other name looked up by
                // prefab name; longswap also starts its FTUE.
                if (powername == "longswap")
                {
                    chosenPower = powerupsPrefab[0];//pertriculaly sounds options from powerBar
                    FtueScript.Instance.ShowRandomPowerFtue();
                }
                else if (powername == "unravel")
                {
                    chosenPower = powerupsPrefab[1];
                }
                else if (powername == "switch")
                {
                    chosenPower = powerupsPrefab[2];
                }
                else if (powername == "extraintellect")
                {
                    chosenPower = powerupsPrefab[3];
                }
                else if (powername == "extratile")
                {
                    chosenPower = powerupsPrefab[4];
                }
                else if (powername == "powerfree")
                {
                    chosenPower = powerupsPrefab[5];
                }
                else { chosenPower = powerupsPrefab.First(p => p.name == powername); }
                if (powername != "none")
                {
                    PlayAudio.Instance.playAudioInstance(9);
                    allTransforms[1].gameObject.SetActive(true);
                    allTransforms[1].gameObject.GetComponent<SpriteRenderer>().sprite = chosenPower.GetComponent<SpriteRenderer>().sprite;
                    allTransforms[1].gameObject.name = chosenPower.name;
                    allTransforms[2].gameObject.SetActive(true);
                }
                reactivateEmpty += 1;
            }
        }
    }
    string shuffledPowerItem(int noneFraction, int powerFraction)
    {
        //except exxtra tile crahing succeful priority list for assecibility fror the first time users
        List<string> elements = new List<string> { "none" };
        // The deck holds "none" plus every skill with a level above zero, except advantage and
        // morecoins, and extratile while it is active. "none" gets noneFraction copies and each
        // power gets powerFraction / powerCount copies, using integer division.
        int powerCount = 0;
        foreach (var items in savSkilltree)
        {
            if (items.Key == "advantage" || items.Key == "morecoins")
            {
            }
            else if (items.Value > 0)
            {
                if (isExtratile && items.Key == "extratile")
                {
                    continue;
                }
                powerCount += 1;
                elements.Add(items.Key);
            }
        }
        // Example 95/5 with two skills: 95 "none" and 2 copies of each power, so a draw gives a
        // power 4 times in 99. With no skills the loop adds nothing and the deck is all "none", so
        // no division by zero happens.
        int elementCount = powerCount + 1;
        int[] fraction = new int[elementCount];
        fraction[0] = noneFraction;
        for (int i = 1; i < elementCount; i++)
        {
            fraction[i] = powerFraction / powerCount;
        }

        List<string> powerDeck = new List<string>();
        for (int i = 0; i < elementCount; i++)
        {
            for (int j = 0; j < fraction[i]; j++)
            {
                powerDeck.Add(elements[i]);
            }
        }
        return powerDeck[UnityEngine.Random.Range(0, powerDeck.Count)];

    }
    void activatePowerBegin()//run it only one 
    {
        // At game start each of the first two slots with no active particle draws once at 88/12;
        // unlike activatePower, both slots can receive a power.
        foreach (var emptySlot in emptyTiles.Take(2))
        {
            Transform[] allTransforms = emptySlot.GetComponentsInChildren<Transform>(true);//starts from parent
            if (!allTransforms[2].gameObject.activeSelf)//a crazy assumption you can go with the flow instead of this check
            {
                string powername = shuffledPowerItem(88, 12);
                if (powername == "longswap")
                {
                    chosenPower = powerupsPrefab[0];//pertriculaly sounds options from powerBar
                }
                else if (powername == "unravel")
                {
                    chosenPower = powerupsPrefab[1];
                }
                else if (powername == "switch")
                {
                    chosenPower = powerupsPrefab[2];
                }
                else if (powername == "extraintellect")
                {
                    chosenPower = powerupsPrefab[3];
                }
                else if (powername == "extratile")
                {
                    chosenPower = powerupsPrefab[4];
                }
                else if (powername == "powerfree")
                {
                    chosenPower = powerupsPrefab[5];
                }
                else if (powername != "none")
                {
                    chosenPower = powerupsPrefab.First(p => p.name == powername);
                }
                if (powername != "none")
                {
                    PlayAudio.Instance.playAudioInstance(9);
                    allTransforms[1].gameObject.SetActive(true);
                    allTransforms[1].gameObject.GetComponent<SpriteRenderer>().sprite = chosenPower.GetComponent<SpriteRenderer>().sprite;
                    allTransforms[1].gameObject.name = chosenPower.name;
                    allTransforms[2].gameObject.SetActive(true);
                }
            }
        }
    }


    //game layout overhaul powernamefunction
    public string powerName()
    {
        // A uniform pick from the list, so repeated entries weight the result.
        List<string> elements = new List<string> { "clueLetter", "freeSwap", "freeSwap", "doubleSwap", "clueLetter", "clueLetter", "none", "none", "clueLetter", "clueLetter", "clueLetter", "clueLetter", "clueLetter", "clueLetter", "doubleSwap", "doubleSwap", "clueLetter", "doubleSwap", "doubleSwap", "none", "clueLetter", "clueLetter", "clueLetter", "clueLetter", "clueLetter", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "doubleSwap", "doubleSwap", "none", "none", "freeSwap", "freeSwap", "clueLetter", "freeSwap", "freeSwap", "none", "freeSwap", "freeSwap", "none", "freeSwap", "freeSwap", "none", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "none", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "none", "freeSwap", "freeSwap", "doubleSwap", "doubleSwap", "none", "doubleSwap", "doubleSwap", "doubleSwap", "extraMove", "extraMove", "doubleSwap", "doubleSwap", "doubleSwap", "clueLetter", "none", "none", "none", "freeSwap", "none", "none", "none", "none", "none", "none", "none", "none", "none", "none", "clueLetter", "none", "none", "none", "freeSwap", "none", "clueLetter", "none", "none", "doubleSwap", "clueLetter", "freeSwap" };
        return elements[UnityEngine.Random.Range(0, elements.Count)];

    }
    public string powerNameBegin()
    {
        List<string> elements = new List<string> { "clueLetter", "freeSwap", "freeSwap", "clueLetter", "clueLetter", "clueLetter", "clueLetter", "clueLetter", "clueLetter", "clueLetter", "clueLetter", "clueLetter", "clueLetter", "clueLetter", "clueLetter", "doubleSwap", "doubleSwap", "clueLetter", "clueLetter", "doubleSwap", "doubleSwap", "clueLetter", "clueLetter", "clueLetter", "clueLetter", "clueLetter", "clueLetter", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "doubleSwap", "doubleSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "freeSwap", "doubleSwap", "doubleSwap", "doubleSwap", "doubleSwap", "doubleSwap", "doubleSwap", "doubleSwap", "doubleSwap", "extraMove", "extraMove", "doubleSwap", "doubleSwap" };
        // Same uniform pick, from a list weighted toward clueLetter and freeSwap.
        return elements[UnityEngine.Random.Range(0, elements.Count)];

    }

    public string powerNameLvl2()
    {
        // Same uniform pick, from a list that is mostly "none".
        List<string> elements = new List<string> { "none", "none", "none", "none", "freeSwap", "none", "none", "none", "freeSwap", "none", "none", "none", "freeSwap", "none", "none", "none", "none", "none", "freeSwap", "none", "none", "none", "none", "none", "none", "none", "freeSwap", "none", "none", "none", "none", "none", "none", "none", "freeSwap", "none", "none", "none", "none", "none", "freeSwap", "none", "none", "none", "freeSwap", "none", "none", "none", "freeSwap", "none", "none", "none", "none", "none", "none", "none", "none", "none", "freeSwap", "none", "none", "none", "freeSwap", "none", "none", "none", "none", "none", "freeSwap", "none", "none", "none", "none", "none", "none", "none", "freeSwap", "none", "none", "none", "none", "none", "none", "none", "freeSwap", "none", "none", "none", "none", "none", "freeSwap", "none", "none", "none", "freeSwap", "none", "none", "none", "freeSwap", "none" };
        return elements[UnityEngine.Random.Range(0, elements.Count)];

    }

    public string AltpowerName()
    {
        // Every entry is "doubleSwap", so this always returns it.
        List<string> elements = new List<string> { "doubleSwap", "doubleSwap", "doubleSwap", "doubleSwap", "doubleSwap", "doubleSwap", "doubleSwap", "doubleSwap" };
        return elements[UnityEngine.Random.Range(0, elements.Count)];

    }
    public string kudosExceptional()
    {
        // Random praise for finishing with many moves left.
        List<string> elements = new List<string> { "Dazzling", "Divine", "Amazing", "Brilliant", "Perfect", "Charming", "Excellent", "Exquisite", "Fabulous", "Fantastic", "Genius", "Heavenly", "Legendary", "Lovely", "Marvelous", "Wow", "Masterful", "Outstanding", "Perfect", "Phenomenal", "Remarkable", "Skillful", "Soulful", "Stupendous", "Stunning", "Unreal" };
        return elements[UnityEngine.Random.Range(0, elements.Count)];

    }

    public string kudosNormal()
    {
        // Random praise for finishing with a moderate number of moves left.
        List<string> elements = new List<string> { "Awesome", "Sparkling", "Terrific", "Cool", "Elegant", "Fine", "Great", "Bravo", "Impressive", "Nice", "Outstanding", "Elegant", "Robust", "Super", "Superb", "Wonderful", "Worthy" };
        return elements[UnityEngine.Random.Range(0, elements.Count)];

    }
    //serilization class
    byte[] serializeAsVector2Class()
    {
        // MemoryStream.ToArray still returns the written bytes after Close.
        var bf = new BinaryFormatter();
        var ms = new MemoryStream();
        serializableVector2Class serVector = new serializableVector2Class();
        bf.Serialize(ms, serVector);
        ms.Close();
        return ms.ToArray();
    }
    /// <summary>
    /// Serializes this player's profile message for the opponent.
    /// </summary>
    public byte[] serializeAsProfileClass()
    {
        var bf = new BinaryFormatter();
        var ms = new MemoryStream();
        serializableProfileCalss serProfile = new serializableProfileCalss();
        bf.Serialize(ms, serProfile);
        ms.Close();
        return ms.ToArray();
    }

    /// <summary>
    /// Same as the profile message, for players without a Facebook profile.
    /// </summary>
    public byte[] serializeAsProfileNoFBClass()
    {
        var bf = new BinaryFormatter();
        var ms = new MemoryStream();
        serializableProfileNoFbClass serNonFbProfile = new serializableProfileNoFbClass();
        bf.Serialize(ms, serNonFbProfile);
        ms.Close();
        return ms.ToArray();
    }
    /// <summary>
    /// The first byte picks the kind of message. 'U' is a progress update and 'O' is the opponent's
    /// win, which also zeroes this player's moves. Anything else is tried as BinaryFormatter data,
    /// whose stream begins with record type 0 and so cannot be taken for 'U' or 'O'.
    /// </summary>
    public static void unloadBoardPosOnmessRecvd(byte[] data)
    {
        if (data[0] == 'U')
        {
            progressUpdateCharList = new List<char>();
            for (int i = 1; i < data.Length; i++)
            {
                progressUpdateCharList.Add((char)data[i]);
            }
            isProgrsUpdtMesgRecvd = true;
        }
        else if(data[0] == 'O')
        {
            progressUpdateCharList = new List<char>();
            for (int i = 1; i < data.Length; i++)
            {
                progressUpdateCharList.Add((char)data[i]);
            }
            isProgrsUpdtMesgRecvd = true;
            totalMoves = 0;
            hasOpponentWon = true;
        }
        else { 
        try
        {
            serializableVector2Class DeSerVector = deSerializeVector2(data);
            char messageCode = DeSerVector.messageCode;
            List<float> sVector = DeSerVector.serilizableVector;
            List<Vector2> multiPosList = new List<Vector2>();
            // A board message holds floats in pairs [x0, y0, x1, y1, ...] plus the word, and sets
            // the flags Update uses to build the matching board.
            if (messageCode == 'P')

            {
                for (int i = 0; i < sVector.Count; i += 2)
                {
                    multiPosList.Add(new Vector2(sVector[i], sVector[i + 1]));
                }
                multiPLayerBoardpos = multiPosList.ToArray();
                recWord = DeSerVector.word;

                HomeTimeAnim.setUpGameboardOk = true;
                recMultiPlayerBoard = true;
            }
        }
        catch
        {
            // A message of another class comes back null from the `as` cast, so reading
            // messageCode throws and the catch tries the profile classes next.
            try
            {
                serializableProfileCalss DeSerProfile = DeserializeProfile(data);
                wordsBagScript.staticWordBagScript.SetOpponentProfile(DeSerProfile);
            }
            catch
            {
                Debug.Log("Non-fb profile data");
                serializableProfileNoFbClass DeSerNonFBProfile = DeserializeNoFbProfile(data);
                wordsBagScript.staticWordBagScript.SetOpponentNonFbProfile(DeSerNonFBProfile.playerLevel);
            }

        }
        }



    }
    /// <summary>
    /// Copies the bytes into a stream, rewinds it and deserializes; `as` gives null when the object
    /// is not a serializableVector2Class.
    /// </summary>
    public static serializableVector2Class deSerializeVector2(byte[] source)
    {
        var bf = new BinaryFormatter();
        // An opponent's message may hold only the message classes and the plain types they use.
        bf.Binder = new SaveDataBinder();
        var ms = new MemoryStream();
        ms.Write(source, 0, source.Length);
        ms.Seek(0, SeekOrigin.Begin);
        serializableVector2Class serVector = (bf.Deserialize(ms)) as serializableVector2Class;
        ms.Close();
        return serVector;
    }

    /// <summary>
    /// Same steps, for the profile class.
    /// </summary>
    public static serializableProfileCalss DeserializeProfile(byte[] source)
    {
        var bf = new BinaryFormatter();
        bf.Binder = new SaveDataBinder();
        var ms = new MemoryStream();
        ms.Write(source, 0, source.Length);
        ms.Seek(0, SeekOrigin.Begin);
        serializableProfileCalss serProfile = (bf.Deserialize(ms)) as serializableProfileCalss;
        ms.Close();
        return serProfile;
    }
    /// <summary>
    /// Same steps, for the non-Facebook profile class.
    /// </summary>
    public static serializableProfileNoFbClass DeserializeNoFbProfile(byte[] source)
    {
        var bf = new BinaryFormatter();
        bf.Binder = new SaveDataBinder();
        var ms = new MemoryStream();
        ms.Write(source, 0, source.Length);
        ms.Seek(0, SeekOrigin.Begin);
        serializableProfileNoFbClass serNonFbProfile = (bf.Deserialize(ms)) as serializableProfileNoFbClass;
        ms.Close();
        return serNonFbProfile;
    }
    /// <summary>
    /// These accessors return the live lists, so changes made by callers affect the board.
    /// </summary>
    public List<GameObject> GetInstantitedEmptyTiles()
    {
        return emptyTiles;
    }
    public List<GameObject> GetInstantitedPowerParticles()
    {
        return particleObjects;
    }
    public List<GameObject> GetInstantitedPowerUpObjects()
    {
        return powerUpObjects;
    }
    public List<GameObject> GetInstantitedLetterObjects()
    {
        return letterObjects;
    }
}
