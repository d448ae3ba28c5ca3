// The host: builds the game's scene in code, as the Unity scene would (blank placeholder art).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the game's whole scene in code: plain GameObjects from a few helpers (Go, At, Label, Img,
/// Btn), with the game's scripts added to them, their fields filled and their buttons given click
/// handlers. Build first creates the script objects and keeps the main ones in static fields, then
/// runs one section builder per screen, then fills the fields that point back at the GameController
/// object. The sections share those fields and canvas, so their order matters: BuildCamera must
/// come before BuildTopBars, which reads hta.bottomPowerBar, and BuildTutorials must come last, as
/// it reads skills, hta.store, gc.keyVault and gc.letterBoard. Commands.Start installs Build as
/// Player.BuildScene before starting the player.
/// </summary>
public static class SceneBuilder
{
    // The power keys, in the prefab order gameController indexes, and the vault key tiers.
    static readonly string[] Powers = { "longswap", "unravel", "switch", "extraintellect", "extratile", "powerfree", "powerswap", "powerexchange" };
    /// <summary>
    /// Index i of this list, the vault key i, the store key i, its material and its mesh all belong
    /// to the same tier; BuildVault keeps these indexes aligned.
    /// </summary>
    static readonly string[] KeyTiers = { "common", "rare", "epic", "legendary", "master", "skeleton" };
    /// <summary>
    /// Each character becomes one letter prefab, named by the character and using a sprite of that
    /// name, so gc.letterPrefab[0] is A and [26] is the apostrophe; show prints these sprite names
    /// on the board grid.
    /// </summary>
    const string Letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ'";

    // The scripts of the scene being built; button handlers call into these.
    static gameController gc;
    static RefreshUiData rud;
    static showAddPop sap;
    static buttonsManager bm;
    static HomeTimeAnim hta;
    static wordsBagScript wbs;
    static challenge chal;
    static pwrBarScript pbs;
    static ResetGameScene rgs;
    static vaultKeyScript vks;
    static SetUpQuest quest;
    static skillTreeScript skills;
    static zoomOnClick zoom;
    /// <summary>
    /// The parent of most panels and pop-ups; it is set in Build before any section builder runs.
    /// </summary>
    static GameObject canvas;

    public static void Build()
    {
        GameObject prefabs = Go("Prefabs", null, false);   // never active, so prefabs never run

        // Script objects, in this order: the singletons before donotDestroy's Awake
        // (which loads the profile), gameController before donotDestroy (its Start needs
        // gameController.Start done).
        Go("FtueScript").AddComponent<FtueScript>();
        GameObject audio = Go("Audio");
        var player = audio.AddComponent<PlayAudio>();
        player.audioSource = audio.AddComponent<AudioSource>();
        // One AudioClip for each index 0 to 21, each named by its index, for example clip7 at
        // index 7.
        player.clips = Enumerable.Range(0, 22).Select(i => new AudioClip { name = "clip" + i }).ToArray();

        GameObject attached = Go("DontDestroyAttached");  // persistent managers; its copy destroys itself
        attached.AddComponent<donotDestoryAttached>();
        attached.AddComponent<IAPmanager>();
        attached.AddComponent<MultiplayerController>();
        attached.AddComponent<GPG_CloudSaveSystem>();
        attached.AddComponent<multiplayerLogin>();
        Go("Social").AddComponent<sociaDontDestory>();

        GameObject gcGo = Go("GameController");
        gc = gcGo.AddComponent<gameController>();
        rud = gcGo.AddComponent<RefreshUiData>();
        sap = gcGo.AddComponent<showAddPop>();
        bm = gcGo.AddComponent<buttonsManager>();
        gcGo.AddComponent<SolutionCalculator>();
        // This runs after the GameController object exists and has its scripts, so _gamecontroller
        // points at a complete object.
        Go("DontDestroy").AddComponent<donotDestroy>()._gamecontroller = gcGo;

        // The HomeTimeAnim's own object serves as the home screen's root, and BuildHome and
        // BuildTutorials put the home buttons under it.
        hta = Go("HomeProfile").AddComponent<HomeTimeAnim>();
        GameObject wordBag = Go("WordBag");
        wbs = wordBag.AddComponent<wordsBagScript>();
        wordBag.AddComponent<Animator>();
        GameObject challengeGo = Go("ChallengeText");
        chal = challengeGo.AddComponent<challenge>();
        challengeGo.AddComponent<Text>();
        GameObject lockPop = Go("LockPopUp");
        pbs = lockPop.AddComponent<pwrBarScript>();
        lockPop.AddComponent<Text>();
        lockPop.AddComponent<Animator>();
        rgs = Go("ResetGameScene").AddComponent<ResetGameScene>();
        vks = Go("Vault").AddComponent<vaultKeyScript>();
        quest = Go("Quest").AddComponent<SetUpQuest>();
        Go("MyLog").AddComponent<MyLog>();
        Go("QualitySettings").AddComponent<qualitySettings>();
        Go("UnityIOSBridge").AddComponent<UnityIOSBridge>();
        canvas = Go("Canvas");

        // Each section uses the static fields set above. The skill tree button's lambda in
        // BuildHome reads skills only when clicked, so it does not need BuildSkillTree to run
        // first.
        BuildPrefabs(prefabs);
        // The camera is passed on so that BuildVault can hang the key vault under it, beside the
        // letter board.
        GameObject cam = BuildCamera();
        BuildTopBars();
        BuildHome();
        BuildWordBag(wordBag);
        BuildBoardUi();
        BuildStore();
        BuildGemShop();
        BuildVault(cam);
        BuildSkillTree();
        BuildMedals();
        BuildQuests();
        BuildSocial();
        BuildTutorials();

        // These links back to the GameController and the other objects are made only after every
        // section has created its objects.
        gc.challengeText = challengeGo;
        gc._homeProfile = hta.gameObject;
        gc.lockPopUpMessage = lockPop;
        chal._gamecontroller = gcGo;
        hta._gameController = gcGo;
        hta._challenge = challengeGo;
        sap._gamecontroller = gcGo;
        skills._gamecontroller = gcGo;
        wbs._gamecontroller = gcGo;
        pbs._gameController = gcGo;
        pbs._homeprofile = hta.gameObject;
        vks._gamecontroller = gcGo;
        vks.homeProfile = hta.gameObject;
        rud._gameController = gcGo;
    }

    // ---------------------------------------------------------------- prefabs

    static void BuildPrefabs(GameObject prefabs)
    {
        // One material named "letter" is shared by all letter prefabs; that name does not start
        // with "lettermat", so show prints a fresh letter without *.
        var letterMat = Mat("letter");
        gc.letterPrefab = Letters.Select(ch =>
        {
            GameObject letter = Go(ch.ToString(), prefabs);
            // show tells a letter from an empty slot by these tags: "letter" here and "emptySlot"
            // below.
            letter.tag = "letter";
            var sr = letter.AddComponent<SpriteRenderer>();
            sr.sprite = Spr(ch.ToString());
            sr.material = letterMat;
            letter.AddComponent<BoxCollider2D>();
            return letter;
        }).ToArray();

        GameObject empty = Go("EmptyTile", prefabs);
        empty.tag = "emptySlot";
        // show reports a slot as looking like a power only when its sprite's name is not
        // "emptytile".
        empty.AddComponent<SpriteRenderer>().sprite = Spr("emptytile");
        empty.AddComponent<BoxCollider2D>();
        gc.emptyTilePrefab = empty;

        // Built in the order of Powers, so gc.powerupsPrefab[0] is longswap and [7] is
        // powerexchange.
        gc.powerupsPrefab = Powers.Select(p =>
        {
            GameObject power = Go(p, prefabs);
            power.AddComponent<SpriteRenderer>().sprite = Spr(p);
            return power;
        }).ToArray();

        GameObject particle = Go("PowerParticle", prefabs);
        particle.AddComponent<ParticleSystem>();
        // A one-element array: the same particle prefab serves every index the game may use.
        gc.particlesPrefab = new[] { particle };

        GameObject slot = Go("Slot", prefabs);
        // show prints an opponent-progress image whose sprite is named "slot" as _.
        slot.AddComponent<SpriteRenderer>().sprite = Spr("slot");
        gc.slotPrefab = slot;

        // The clue, background and touch-bar arrays start empty, and the object lists below start
        // as new empty lists, not null.
        gc.cluePrefab = new GameObject[0];
        gc.bgSprites = new Sprite[0];
        gc.touchBarPowerSprite = new Sprite[0];
        gc.touchBarPowerObjects = new GameObject[0];
        gc.emptyTiles = new List<GameObject>();
        gc.powerUpObjects = new List<GameObject>();
        gc.particleObjects = new List<GameObject>();
        gc.clueObjects = new List<GameObject>();
        gc.letterObjects = new List<GameObject>();
        gc.progressByteList = new List<byte>();
        gc.letterAnimator = new RuntimeAnimatorController { name = "letter" };
        gc.correctLetterMat = Mat("correct");
        gc.defaultSpriteMat = Mat("default");
        // ShowPowerBar prints "battery" for a slot that shows a sprite with this name.
        gc.unlockedPuwerEmptySprite = Spr("battery");
    }

    // ---------------------------------------------------------------- camera, board, power bar

    // Everything touched on screen hangs under the camera, which the game keeps moving in x;
    // the rig puts the camera at z=-10 and the touchable things at z=0.
    static GameObject BuildCamera()
    {
        GameObject rig = Go("CameraRig");
        // With the rig at z = -10 and the camera at its origin, a child placed at local z = 10
        // under the camera sits at world z = 0.
        rig.transform.localPosition = new Vector3(0, 0, -10);
        GameObject cam = Go("Main Camera", rig);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();

        // The board sits at the camera's x and y, so a cell (x, y) has the screen point (x, y):
        // Commands.ScreenPoint subtracts the camera's position, leaving cam.x + 1 - cam.x = 1 for
        // cell x = 1.
        GameObject board = At(Go("LetterBoard", cam), 0, 0, 10);   // cells -2..2 in x and y
        board.AddComponent<Animator>();
        // Four scripts hold the same board object, so moving or hiding it affects all of them.
        gc.letterBoard = hta.letterBoard = wbs.letterBoard = sap.letterboard = board;

        // The power bar starts hidden, five units below the board; ShowPowerBar prints nothing
        // while slot 0 is not active in the hierarchy.
        GameObject bar = At(Go("BottomPowerBar", cam, false), 0, -5, 10);
        GameObject[] slots = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Slots are two units apart: x = -4, -2, 0, 2 and 4 for i = 0 to 4.
            GameObject s = At(Go("PowerSlot" + i, bar), -4 + 2 * i, 0, 0);
            s.tag = "pwrbarlock";
            s.AddComponent<Image>().sprite = Spr("lock");
            s.AddComponent<Button>();              // onClick is bound by setUpPowerBar
            s.AddComponent<BoxCollider2D>();
            s.AddComponent<Animator>();
            // The order in which the children are created fixes the indexes that ShowPowerBar
            // reads with GetChild(0) and GetChild(2).
            Go("FreePower" + i, s, false);          // child 0: free-power marker
            Go("Fx" + i, s).AddComponent<ParticleSystem>();   // child 1
            Go("Highlight" + i, s, false);          // child 2
            slots[i] = s;
        }
        // gameController and pwrBarScript share this one array of slot objects.
        gc.powerBagLocks = pbs.pwrBarObjects = slots;
        hta.bottomPowerBar = wbs.bottomPowerBar = bar;
        return cam;
    }

    // ---------------------------------------------------------------- always-shown bars and in-game bits

    static void BuildTopBars()
    {
        GameObject top = Go("TopBar", canvas);       // level, XP, credits, hearts, gems, power cells
        // Each chained assignment gives several scripts the same label object, so a text that one
        // of them writes shows wherever the others read it.
        gc.plLvl = hta.playerLevel = Label("Level", top);
        gc.experience = Label("Experience", top);
        gc.playerXpRing = Img("XpRing", top);
        gc.coins = hta.coinsUI = rud.mainCoins = Label("Credits", top);
        gc.heartsCount = sap.homeheartCt = rud.mainHearts = Label("Hearts", top);
        gc.heartsTimer = rud.mainHeartTimer = Label("HeartTimer", top);
        rud.mainExperience = gc.experience;
        rud.powerbarLockTexts = new GameObject[0];
        gc.homeGemCount = Label("Gems", top);
        GameObject cell = Img("PowerCell", top);    // outside the power bar
        // PowerCellCount becomes child 0 of the power cell and Halo child 1.
        Label("PowerCellCount", cell);
        Go("Halo", cell, false);                    // child 1
        gc.powercell = cell;
        GameObject unlim = Go("UnlimitedPower", top);
        // The order is shell, crystal, pipe, then the time-left label.
        gc.unlimPowerObjs = new[] { Img("UnlimShell", unlim), Img("UnlimCrystal", unlim), Img("UnlimPipe", unlim), Label("UnlimTimeLeft", unlim) };
        // Three sprites each, named shell0 to shell2, crystal0 to crystal2 and pipe0 to pipe2.
        gc.unlimPowerShells = Sprites("shell", 3);
        gc.unlimPowerCrystals = Sprites("crystal", 3);
        gc.unlimPowerPipes = Sprites("pipe", 3);
        hta.Ui = gc.UI = top;

        // The in-game settings button: buttonsManager toggles its child 0, the panel (missing-classes.md).
        GameObject settings = Go("SettingsButton", top);
        settings.AddComponent<Image>();
        // The panel has to be the first child created under the settings button to be its child 0;
        // the Image added just before it is a component, not a child.
        GameObject panel = Go("SettingsPanel", settings, false);
        Btn("RestartButton", panel, rgs.RestartGame);
        // Two handlers on one button, attached in this order: the game's exit, then the scene
        // restart.
        Btn("QuitButton", panel, gc.ExitGameNoHeart, rgs.RestartGame);
        // The lambda passes the settings button itself, whose child 0 is the panel to toggle.
        settings.AddComponent<Button>().onClick.AddPersistentListener(() => bm.settingsClick(settings));
        gc._settings = hta._settings = settings;

        // The in-game top bar starts hidden, along with its hearts, second-look button and moves
        // ball.
        GameObject inGame = Go("InGameTop", canvas, false);
        gc.hCount = Label("TopHearts", inGame);
        gc.hTimer = Label("TopHeartTimer", inGame);
        GameObject secondLook = Btn("SecondLookButton", inGame, wbs.onSeconldLookClick);
        gc.secondLook = wbs.secondLookObj = secondLook;
        GameObject movesBall = Go("MovesBall", inGame);
        movesBall.AddComponent<Animator>();
        gc.noofMoves = rud.movesText = wbs.NoOfMoves = Label("MovesLeft", movesBall);
        // The Text component of the same MovesLeft label that noofMoves and the other two fields
        // hold.
        gc.movesText = gc.noofMoves.GetComponent<Text>();
        gc.moveNumBall = hta._movenoball = movesBall;
        // The power-cell buy button of the no-power pop-up: outside the pop-up.
        sap.adPopBuy = Btn("AdPopBuyButton", inGame, () => sap.onAdpopBuyClick("ingame"));
        Label("AdPopBuyText", sap.adPopBuy, "Buy Power Cells");
        hta._topui2 = inGame;
        // This reads hta.bottomPowerBar, which BuildCamera set, so BuildCamera must run first.
        hta.topBtmUis = sap.topBtmUis = new[] { inGame, hta.bottomPowerBar };
    }

    // ---------------------------------------------------------------- home screen

    static void BuildHome()
    {
        GameObject home = hta.gameObject;
        GameObject play = Btn("PlayButton", home);   // HomeTimeAnim.Update binds its listener
        Label("PlayButtonText", play, "PLAY");
        hta.playBtn = gc.playBtn = play;
        GameObject multi = Btn("MultiplayerButton", home);   // bound by HomeTimeAnim.Update too
        Label("MultiplayerButtonText", multi);
        hta.multiplayerButton = multi;
        // The multiplayer price label starts at "25".
        hta.multiplayerCost = Label("MultiplayerCost", home, "25");

        // The home tiles slide away (Animator "speed") when a panel opens; their buttons stay usable.
        GameObject tile0 = Go("HomeTile0", home), tile1 = Go("HomeTile1", home), tile2 = Go("HomeTile2", home);
        hta.homeTiles = new[] { tile0, tile1, tile2 };
        // Each home tile gets its own Animator; the buttons are added as the tiles' children.
        foreach (GameObject t in hta.homeTiles) t.AddComponent<Animator>();
        Btn("StoreButton", tile0, hta.onStoreIconClick);
        Btn("GemShopButton", tile0, hta.OnGemShopIconClick);
        Btn("InventoryButton", tile0, hta.onInventoryIconClick);
        gc.keyHole = Btn("VaultButton", tile1, hta.onHomeKeyHoleClick);
        // Both vault markers start hidden under the vault button.
        hta.KeyVaultFull = Go("KeyVaultFull", gc.keyHole, false);
        hta.keyVaultAttention = Go("KeyVaultAttention", gc.keyHole, false);
        Btn("MedalsButton", tile1, hta.onHomeMedalClick);
        // skills is still null here; the lambda reads it only when clicked, after BuildSkillTree
        // has set it.
        Btn("SkillTreeButton", tile1, hta.playSkillAnim, () => skills.showSkillTreeIcons());
        Btn("LeaderboardButton", tile2, hta.shwLeaderBrd);
        Btn("AchievementsButton", tile2, hta.shwAchUi);
        Btn("SocialButton", tile2, hta.OpenMultiPlayerUi);
        Btn("ScreenshotButton", tile2, hta.TakeScreenShot);

        // Profile panel: opened and closed by the profile photo (Animator "play").
        Btn("ProfileButton", home, hta.OnProfilePhotoTouch);
        GameObject profile = Go("ProfilePanel", home);
        profile.AddComponent<Animator>();
        // A one-element array holding only the profile panel.
        hta.homePlayAndSettings = new[] { profile };
        hta.profilepicture = Img("ProfilePicture", profile);
        rud.profilePlayerLvl = Label("ProfileLevel", profile);
        rud.profileCoinCount = Label("ProfileCredits", profile);
        rud.profileHeartCount = Label("ProfileHearts", profile);
        rud.profileHeartTimer = Label("ProfileHeartTimer", profile);
        GameObject easy = Btn("EasyModeButton", profile, hta.OnEasyModeTouch);
        Label("EasyModeText", easy, "Easy");
        GameObject hard = Btn("HardModeButton", profile, hta.OnHardModeTouch);
        Label("HardModeText", hard, "Hard");
        hta.gameModes = new[] { easy, hard };
        hta.useTalentPop = Label("UseTalentPop", home, "Use your power shard in the skill tree!", false);
        hta.homePops = new[] { hta.useTalentPop };
        // Btn has no active flag, so this button is created active and hidden on the next line.
        hta.closeProfilePhotoTouch = Btn("CloseProfileTouch", home, hta.OnProfilePhotoTouch);
        hta.closeProfilePhotoTouch.SetActive(false);

        GameObject inventory = Go("InventoryPanel", canvas, false);
        hta.inventoryBatAmt = Label("InventoryPowerCells", inventory);
        Btn("InventoryCloseButton", inventory, hta.onINventoryColoseCilck);
        hta.inventory = gc.inventory = inventory;

        // Zero hearts: the Play button opens this pop-up.
        GameObject getHearts = Go("GetHeartsPop", canvas, false);
        // The same showAddPop handlers are used elsewhere with "ingame", "moves" and "power"; here
        // they get "home".
        Btn("WatchAdForHeartButton", getHearts, () => sap.OnAdpopClick("home"));
        sap.adpogetheart = Btn("BuyHeartsButton", getHearts, () => sap.onAdpopBuyClick("home"));
        Label("BuyHeartsText", sap.adpogetheart, "Buy Hearts");
        hta.getheartwatchad = getHearts;

        hta.powerAdPop = Label("PowerAdPop", canvas, "Get power cells in the store", false);
        hta.winstreakBonus = gc.winStrkBonus = Go("WinStreakBonus", canvas, false);
        // The text has to be created before the fill so that it is child 0 and the fill child 1.
        Label("WinStreakText", gc.winStrkBonus);    // child 0
        Img("WinStreakFill", gc.winStrkBonus);      // child 1
        hta.winStreakBonusPlaceHolder = Go("WinStreakPlace", canvas);
        gc.playRatePop = Go("RatePop", canvas, false);
        // buttonsManager.buttonsManagerScript is read when clicked, not when the scene is built.
        Btn("RateButton", gc.playRatePop, () => buttonsManager.buttonsManagerScript.RateOnPlayStore());
        Btn("RateLaterButton", gc.playRatePop, () => gc.playRatePop.SetActive(false));
        gc.lvlUpParticle = Go("LevelUpParticle", canvas);
        gc.highestScore = Go("HighestScore", canvas);
    }

    // ---------------------------------------------------------------- the clue (word bag)

    static void BuildWordBag(GameObject wordBag)
    {
        // One Text object serves as the trivia text, as the only word-bag prefab and as
        // wordBagdef.
        GameObject trivia = Label("Trivia", wordBag);
        wbs.triviaText = trivia;
        chal.wordBagPrefab = new[] { trivia };
        gc.wordBagdef = trivia;
        chal.highestScoreWordbag = Label("BestScore", wordBag);
        // Go starts play; the second-look button shows once the player said Go.
        GameObject go = Btn("GoButton", wordBag, wbs.goWordsBag, () => gc.SetGameOActive(gc.secondLook));
        go.SetActive(false);
        wbs.wordbagGo = hta.wordBagGo = go;
        wbs.wordsBagObj = hta.wordsBagObj = hta._wordbag = sap._wordbag = wordBag;

        GameObject bottom = Go("WordBagBottomPanel", canvas, false);
        // Created with no handlers at all.
        wbs.pickAnotherTriviaBUtton = Btn("PickAnotherClueButton", bottom);   // bound by the word bag
        wbs.botombarCreditText = Label("PickAnotherCost", bottom, "10");
        wbs.wordbagBottomPanel = hta.wordbagBottomPanel = bottom;

        GameObject card = Go("OpponentCard", canvas, false);
        // Index order is photo, name, level and then the card itself; index 1 is reused as
        // opponetName below.
        wbs.opponentProfile = new[] { Img("OpponentPhoto", card), Label("OpponentName", card), Label("OpponentLevel", card), card };
        gc.opponent = card;
        gc.opponetName = wbs.opponentProfile[1];
    }

    // ---------------------------------------------------------------- in-game pop-ups

    static void BuildBoardUi()
    {
        // The pop-up is a hidden label with its buttons as children; the continue button is hidden
        // as well.
        GameObject outOfMoves = Label("OutOfMovesPop", canvas, "Out of moves!", false);
        gc.conitunegamewatchad = Btn("ContinueButton", outOfMoves, () => sap.OnAdpopClick("moves"));
        gc.conitunegamewatchad.SetActive(false);
        // Giving up ends the game through gameController and then restarts the scene.
        Btn("GiveUpButton", outOfMoves, gc.EndgameNoAd, rgs.RestartGame);
        gc.uRoutOfmoves = outOfMoves;
        sap.continuewatchad = gc.conitunegamewatchad;

        // The pop-up shown when no power cells are left; gameController, showAddPop, pwrBarScript
        // and wordsBagScript all hold it.
        GameObject adPop = Go("AdPop", canvas, false);     // no power cells left
        Btn("WatchAdForPowerButton", adPop, () => sap.OnAdpopClick("power"));
        gc.adPop = sap.adPop = adPop;

        gc.movesExpended = Go("Kudos", canvas);
        Label("KudosText", gc.movesExpended);
        gc.powerupredemtion = Go("PowerRedemption", canvas, false);
        Label("PowerRedemptionText", gc.powerupredemtion);
        // An active Next button that restarts the scene.
        gc.nextButton = Btn("NextButton", canvas, rgs.RestartGame);
        gc.reset = Go("ResetHint", canvas);
        gc.keyParticle = Go("KeyParticle", canvas);
        gc.helpingHand = Go("HelpingHand", canvas, false);
        gc.explosion = Go("Explosion", canvas, false);
        gc.addmovepart = Go("AddMovePart", canvas, false);
        gc.powerUpTimer = Go("PowerUpTimer", canvas, false);
        gc.powerUpTimer.AddComponent<Animator>();
        Img("PowerUpTimerIcon", gc.powerUpTimer);
        gc.key3d3star = Go("Key3dStar", canvas, false);
        gc.key3d3star.AddComponent<Animator>();
        gc.key3dlvlup = Go("Key3dLevelUp", canvas, false);
        gc.key3dlvlup.AddComponent<Animator>();
        // An empty, hidden label.
        pbs.powerDescription = Label("PowerDescription", canvas, "", false);
        pbs.adPopObj = wbs.adPopObj = adPop;

        // Multiplayer: the opponent's progress (12 active transforms, images 1..11) and the loss notice.
        gc.opponentProgress = Go("OpponentProgress", canvas, false);
        // The top row is active inside a hidden parent, and its 11 images are its children. It has
        // no Image of its own, so show lists 11 entries, each "." until a sprite is set.
        gc.oppProTop = Go("OpponentProgressTop", gc.opponentProgress);
        for (int i = 1; i <= 11; i++) Img("OppLetter" + i, gc.oppProTop);
        gc.opponetWon = Go("OpponentWon", canvas, false);
        Label("OpponentWonText", gc.opponetWon);
    }

    // ---------------------------------------------------------------- store

    static void BuildStore()
    {
        GameObject store = Go("StorePanel", canvas, false);
        hta.store = gc.store = sap.store = store;
        rud.storeCoinsCount = Label("StoreCredits", store);
        rud.storeGemCount = Label("StoreGems", store);
        // Hearts and power cells: child 0 the amount, child 1 the credit price.
        foreach (var (name, amount, cost) in new[] { ("heart1", 1, 50), ("heart3", 3, 120), ("battery5", 5, 100), ("battery10", 10, 180) })
        {
            // Not made with Btn, so that the Button can be captured for the listener; the amount
            // label becomes child 0 and the price child 1.
            GameObject item = Go(name, store);
            item.AddComponent<Image>();
            Button b = item.AddComponent<Button>();
            Label(name + "Amount", item, amount.ToString());
            Label(name + "Cost", item, cost.ToString());
            // The lambda captures this item's own Button, so each of the four items reports
            // itself.
            b.onClick.AddPersistentListener(() => hta.onStoreItemClick(b));
        }
        // Power shells: child 2 the credit price, child 3 the gem price.
        foreach (var (name, credits, gems) in new[] { ("1daypower", 500, 5), ("7daypower", 2500, 20), ("30daypower", 8000, 60) })
        {
            // Btn adds the Image and Button as components, so the icon is child 0, the text child
            // 1, the credit price child 2 and the gem price child 3.
            GameObject item = Btn(name, store);
            Img(name + "Icon", item);
            // For example "1daypower" becomes "1day power shell".
            Label(name + "Text", item, name.Replace("power", " power shell"));
            Label(name + "Credits", item, credits.ToString());
            Label(name + "Gems", item, gems.ToString());
            item.GetComponent<Button>().onClick.AddPersistentListener(() => hta.OnstoreUnlimtedPowerTouch(item));
        }
        // Both buy buttons start hidden.
        hta.buywithCoin = Btn("BuyWithCoinButton", store, hta.OnBuyWithCoinClick);
        hta.buywithCoin.SetActive(false);
        hta.buywithGem = Btn("BuyWithGemButton", store, hta.OnBuyWithGemClick);
        hta.buywithGem.SetActive(false);
        // The confirmation text starts hidden, and its buy button, its child 0, is hidden too.
        GameObject confirm = Label("StoreConfirmText", store, "", false);
        Btn("StoreBuyButton", confirm, hta.ExecutePurchaseOnStoreItemClick).SetActive(false);   // child 0
        hta.confirmationTxt = confirm;
        Btn("StoreCloseButton", store, hta.onStoreCloseClick);
    }

    static void BuildGemShop()
    {
        GameObject shop = Go("GemShopPanel", canvas, false);
        hta.gemShop = shop;
        rud.gemShopCoin = Label("GemShopCredits", shop);
        rud.gemShopGem = Label("GemShopGems", shop);
        // Six buttons, each paired with its HomeTimeAnim purchase handler.
        var items = new (string, UnityAction)[] {
            ("BuyNoAdButton", hta.BuyNoAd), ("BuyStarterPackButton", hta.BuyStarterPack), ("Buy3500GemsButton", hta.BuyGems3500),
            ("Buy800GemsButton", hta.BuyGems800), ("Buy150GemsButton", hta.BuyGems150), ("Buy75GemsButton", hta.BuyGems75) };
        GameObject[] buttons = items.Select(it => Btn(it.Item1, shop, it.Item2)).ToArray();
        // Each price label is a child of its button, named by swapping "Button" for "Price":
        // BuyNoAdButton gets BuyNoAdPrice. gemShopPrices follows the order of items.
        hta.gemShopPrices = buttons.Select(b => Label(b.name.Replace("Button", "Price"), b)).ToArray();
        // The first two buttons: no ads and the starter pack.
        hta.gemShopItemsToIncativate = new[] { buttons[0], buttons[1] };
        hta.restoreBtn = Btn("RestoreButton", shop, hta.RestoreIosPurchases);
        hta.restoreBtn.SetActive(false);
        Btn("GemShopCloseButton", shop, hta.OnGemShopClose);
    }

    // ---------------------------------------------------------------- key vault

    static void BuildVault(GameObject cam)
    {
        // Under the camera at local z = 10, so at world z = 0 like the board, six units above the
        // board's centre; it starts hidden.
        GameObject vault = At(Go("KeyVault", cam, false), 0, 6, 10);
        gc.keyVault = hta.keyVault = vault;
        GameObject holder = Go("KeyHolder", vault);
        holder.tag = "keyholder";
        GameObject[] keys = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // The six vault keys start hidden, two units apart from x = -5 to x = 5.
            GameObject k = At(Go("VaultKey" + i, holder, false), -5 + 2 * i, 0, 0);
            k.tag = "vaultkey";
            k.AddComponent<MeshFilter>();
            k.AddComponent<MeshRenderer>();
            k.AddComponent<BoxCollider2D>();
            k.AddComponent<Animator>();
            keys[i] = k;
        }
        vks.vaultKeys = keys;
        // One material and one mesh per tier, each named by the tier and in KeyTiers order.
        hta.vaultkeymats = KeyTiers.Select(Mat).ToArray();
        hta.keysMesh = KeyTiers.Select(t => new Mesh { name = t }).ToArray();
        hta.vaultClose = Label("VaultEmpty", vault, "No keys in the vault", false);
        Btn("VaultCloseButton", vault, hta.onHomeKeyVaultClose);
        Btn("TurnKeyButton", vault, vks.SetBagActive);   // the key-turn animation's event in Unity
        rud.keyVaultCoin = Label("VaultCredits", vault);
        rud.keyVaultBattery = Label("VaultPowerCells", vault);
        // In the order Keys, PowerCells, Credits; each has its icon as child 0 and its count as
        // child 1.
        vks.resources = new[] { "Keys", "PowerCells", "Credits" }.Select(r =>
        {
            GameObject res = Go("VaultRes" + r, vault);
            Img("VaultRes" + r + "Icon", res);
            Label("VaultRes" + r + "Count", res);   // child 1
            return res;
        }).ToArray();

        // The three reward cards: child 0 the goodie (hidden), child 1 its amount.
        GameObject bag = Go("GoodieBag", vault, false);
        vks.goodieBagVault = hta.goodieBagVault = bag;
        // goodies holds the hidden Goodie images, not the cards; each card's listener passes the
        // card itself.
        vks.goodies = Enumerable.Range(0, 3).Select(i =>
        {
            GameObject card = Go("RewardCard" + i, bag);
            card.AddComponent<Image>();
            card.AddComponent<Animator>();
            Button b = card.AddComponent<Button>();
            b.onClick.AddPersistentListener(() => vks.OnRewardCardTouch(card));
            GameObject goodie = Img("Goodie" + i, card);
            goodie.SetActive(false);
            Label("RewardCard" + i + "Text", card);
            return goodie;
        }).ToArray();
        // In the order coin, battery, gem.
        vks.itemSprites = new[] { Spr("coin"), Spr("battery"), Spr("gem") };

        // The key shop: store keys are not under the key holder.
        GameObject shop = At(Go("KeyShop", vault), 0, 3, 0);
        for (int i = 0; i < 6; i++)
        {
            // Store key i uses the mesh and material of tier i, built just above.
            GameObject k = At(Go("StoreKey_" + KeyTiers[i], shop), -5 + 2 * i, 0, 0);
            k.tag = "storekey";
            k.AddComponent<MeshFilter>().mesh = hta.keysMesh[i];
            k.AddComponent<MeshRenderer>().material = hta.vaultkeymats[i];
            k.AddComponent<BoxCollider2D>();
        }
        rud.keyShopCoin = Label("KeyShopCredits", shop);
        rud.keyShopKeys = Label("KeyShopKeys", shop);
        GameObject confirm = Label("KeyShopText", shop, "", false);
        // The buy button is child 0 of the hidden confirmation text and starts hidden itself.
        Btn("KeyBuyButton", confirm, vks.OnKeyBuyClick).SetActive(false);   // child 0
        vks.confirmationTxt = confirm;
    }

    // ---------------------------------------------------------------- skill tree

    static void BuildSkillTree()
    {
        GameObject panel = Go("SkillPanel", canvas, false);
        // The script sits on the panel itself, so skills.gameObject is this panel; BuildTutorials
        // puts the skill-tree hint there.
        skills = panel.AddComponent<skillTreeScript>();
        hta.skillPanel = gc.skillUI = panel;
        skills.shardCount = Label("ShardCount", panel);
        // One row per talent; icon i is level i (0 to 5, the highest), named "<talent><i>", tagged with the talent.
        GameObject[] Row(string tag) => Enumerable.Range(0, 6).Select(i =>
        {
            // Every talent icon starts hidden and passes its own Button to onIconClick.
            GameObject icon = Go(tag + i, panel, false);
            icon.tag = tag;
            icon.AddComponent<Image>();
            icon.AddComponent<Animator>();
            Button b = icon.AddComponent<Button>();
            Label(tag + i + "Text", icon, tag + " level " + i);
            b.onClick.AddPersistentListener(() => skills.onIconClick(b));
            return icon;
        }).ToArray();
        // Ten rows; advantage and morecoins are talents with no entry in Powers.
        skills._longswap = Row("longswap");
        skills._extraintellect = Row("extraintellect");
        skills._advantage = Row("advantage");
        skills._switch = Row("switch");
        skills._unravel = Row("unravel");
        skills._extratile = Row("extratile");
        skills._freemove = Row("powerfree");
        skills._powerswap = Row("powerswap");
        skills._morecoins = Row("morecoins");
        skills._exchangepower = Row("powerexchange");

        GameObject zoomIcon = Img("IconZoom", panel);
        // The zoom view starts hidden; its close button and activate button are its children.
        zoomIcon.SetActive(false);
        skills.iconZoom = zoomIcon;
        skills.zoomIconText = Label("ZoomIconText", zoomIcon);
        GameObject close = Btn("IconZoomCloseButton", zoomIcon);
        // The Button is looked up on the close object when clicked and passed to onIconZoomClose.
        close.GetComponent<Button>().onClick.AddPersistentListener(() => skills.onIconZoomClose(close.GetComponent<Button>()));
        skills.activateTalent = Btn("ActivateTalentButton", zoomIcon, skills.onActivateTalentClick);
        Label("ActivateTalentText", skills.activateTalent, "Activate");
        skills.activateTalent.SetActive(false);

        Btn("ResetTalentsButton", panel, hta.onResetSkillClick);
        GameObject resetMessage = Label("ResetMessage", panel, "", false);   // resetWarning's parent carries the message
        hta.resetWarning = Label("ResetWarning", resetMessage, "Reset all talents?", false);
        Btn("ResetConfirmButton", hta.resetWarning, hta.onResetSkillWarningClick);
        Btn("SkillCloseButton", panel, hta.playSkillAnimRev);
        // Restarting from the skill tree uses ResetGameScene's own skill-tree restart.
        Btn("SkillRestartButton", panel, rgs.SkillTreeRestartGame);
    }

    // ---------------------------------------------------------------- medals

    static void BuildMedals()
    {
        GameObject medals = Go("MedalsPanel", canvas, false);
        // The medals panel carries zoomOnClick, and every medal's click goes to it.
        zoom = medals.AddComponent<zoomOnClick>();
        gc.medals = hta.medals = medals;
        // Twelve medals, each an Image with the sprite medal0 to medal11, each passing its own
        // Button.
        gc.medalsArray = Enumerable.Range(0, 12).Select(i =>
        {
            GameObject medal = Img("Medal" + i, medals, "medal" + i);
            Button b = medal.AddComponent<Button>();
            b.onClick.AddPersistentListener(() => zoom.onMedalClick(b));
            return medal;
        }).ToArray();
        hta.noMedalsYet = Label("NoMedalsYet", medals, "No medals yet", false);
        // Five handlers on one button: the HomeTimeAnim close, hiding the panel and the no-medals
        // label, showing Play again, and closeHomeTiles.
        Btn("MedalsCloseButton", medals, hta.onHomeMedalClose, () => medals.SetActive(false),
            () => hta.noMedalsYet.SetActive(false), () => hta.playBtn.SetActive(true), hta.closeHomeTiles);

        // The zoomed medal is created active under the canvas, unlike the hidden medal pop below.
        GameObject zoomed = Img("MedalZoom", canvas);
        gc.zoomMedal = hta.medalZoom = zoom.medalZoom = zoomed;
        GameObject close = Btn("MedalZoomCloseButton", zoomed);
        close.GetComponent<Button>().onClick.AddPersistentListener(() => zoom.onMedalZoomClose(close.GetComponent<Button>()));
        gc.medalpop = Img("MedalPop", canvas);
        gc.medalpop.SetActive(false);
    }

    // ---------------------------------------------------------------- quests

    static void BuildQuests()
    {
        GameObject q = quest.gameObject;
        Btn("QuestButton", q, quest.ShowQuestOnIconClick);
        quest.questReady = Go("QuestReady", q, false);
        quest.rewardReady = Go("RewardReady", q, false);
        quest.startQuest = Btn("StartQuestButton", q, quest.StartQuest);
        quest.startQuest.SetActive(false);
        quest.comeBackLater = Label("ComeBackLater", q, "", false);
        GameObject container = Go("QuestBlocks", q, false);
        quest.questBlocksContainer = container;
        // Three hidden quest blocks. Every per-block array below is built from them in the same
        // order, so index i of each belongs to block i.
        var blocks = Enumerable.Range(0, 3).Select(i => Go("QuestBlock" + i, container, false)).ToArray();
        quest.questBlocks = blocks;
        quest.questText = blocks.Select((b, i) => Label("QuestText" + i, b)).ToArray();
        quest.questTargetnumber = blocks.Select((b, i) => Label("QuestTarget" + i, b)).ToArray();
        quest.questProgressRing = blocks.Select((b, i) => Img("QuestRing" + i, b)).ToArray();
        quest.questDoneTickMark = blocks.Select((b, i) => Go("QuestDone" + i, b, false)).ToArray();
        quest.questLock = blocks.Select((b, i) => Go("QuestLock" + i, b)).ToArray();
        // The reward: a label whose child 0 is the reward text and child 1 the mask; the tick mark, shown while the
        // quest is finished and not claimed, is its claim button.
        quest.rewardText = blocks.Select((b, i) =>
        {
            // The claim label is created after text, target, ring, tick mark and lock, so it is
            // the block's sixth child.
            GameObject claim = Label("ClaimReward" + i, b, "Reward:");
            GameObject reward = Label("RewardText" + i, claim);
            Go("RewardMask" + i, claim);
            // Each tick mark gets a Button whose handler passes that block's reward label to
            // ParseRewards.
            quest.questDoneTickMark[i].AddComponent<Button>().onClick.AddPersistentListener(() => quest.ParseRewards(reward));
            return reward;
        }).ToArray();
        quest.q3FbLoginQuestClick = Btn("Quest3Button", blocks[2]);   // listeners added by the quest
    }

    // ---------------------------------------------------------------- Facebook / multiplayer panels

    static void BuildSocial()
    {
        GameObject social = Go("SocialPanel", canvas, false);     // logged out: log in, or later
        // The Facebook login goes through multiplayerLogin's static instance, read at click time.
        Btn("FacebookLoginButton", social, () => multiplayerLogin.multiplayerLoginScript.OnQuestFbLoginClick());
        Btn("LaterButton", social, hta.LaterFbPLayNow);
        hta.socialpane = sap._homeSocial = social;

        GameObject multi = Go("MultiplayerPanel", canvas, false);
        Btn("PlayChallengeButton", multi, hta.PlayFbChallenge);
        Btn("InviteFriendButton", multi, () => multiplayerLogin.multiplayerLoginScript.FaceBookFriendsInvite());
        Btn("CloseMultiplayerButton", multi, hta.CloseMultiPlayerUi);
        rud.arenaCcoin = Label("ArenaCredits", multi);
        rud.fbChallengeForYouCoin = Label("ChallengeCredits", multi);
        // SkipFor2 starts active inside the hidden multiplayer panel.
        hta.skipFor2 = Go("SkipFor2", multi);
        hta.multiplayerUi = multi;

        GameObject fbPop = Go("FacebookPop", canvas, false);
        Btn("FacebookPopLoginButton", fbPop, () => multiplayerLogin.multiplayerLoginScript.OnQuestFbLoginClick());
        Btn("FacebookPopCloseButton", fbPop, () => fbPop.SetActive(false));
        // gameController is not given this pop-up; only HomeTimeAnim and wordsBagScript hold it.
        hta.fbPop = wbs.facebookPop = fbPop;
    }

    // ---------------------------------------------------------------- first-time tutorials (FtueScript)

    // Blank hints, hidden until FtueScript shows them; the reward key waits hidden just below the letter board's cells.
    static void BuildTutorials()
    {
        // Finds the FtueScript that Build created first; no other one is made here.
        FtueScript ftue = Object.FindObjectOfType<FtueScript>();
        GameObject home = hta.gameObject;
        ftue.homeplayFtue = Label("HomeplayFtue", home, "Tap PLAY to start", false);
        ftue.welcomeFtue = Label("WelcomeFtue", canvas, "Welcome!", false);
        ftue.hometimeFtue2ndTime = Label("HometimeFtue2ndTime", home, "You won a key! Open it in the key vault", false);
        ftue.wordbagFtue = Label("WordbagFtue", wbs.wordsBagObj, "Read the clue, then tap GO", false);
        ftue.lbNoPowerFtue = Label("LetterBoardFtue", canvas, "Slide a letter into the empty slot beside it to spell the word", false);
        ftue.pwrBarFtue = Label("PowerBarFtue", canvas, "Tap a power in the bar, then an empty slot", false);
        ftue.randomPowerFtue = Label("RandomPowerFtue", canvas, "A power on the board! Hold it to use it", false);
        ftue.powerPromptFtue = Label("PowerPromptFtue", canvas, "Running out of moves? Use a power from the bar", false);
        ftue.skillTreeFtue = Label("SkillTreeFtue", skills.gameObject, "Power shards buy talents: tap a talent", false);
        ftue.keyVaultFtue = Label("KeyVaultFtue", gc.keyVault, "Tap your key to open it", false);
        ftue.powerBuyFtue = Label("PowerBuyFtue", hta.store, "Buy power cells here to use your powers", false);
        // The letter board's parent is the camera and the board sits at local (0, 0, 10), so local
        // (0, -2, 10) puts the key on board cell (0, -2).
        ftue.blueKey3star = At(Label("blueKey3star", gc.letterBoard.transform.parent.gameObject, "Reward key", false), 0, -2, 10);
        ftue.blueKey3star.AddComponent<BoxCollider2D>();
    }

    // ---------------------------------------------------------------- helpers

    static GameObject Go(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // With worldPositionStays false the new child keeps its zero local position under the
        // parent.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        // Only the object itself is switched off; children created under it later stay active
        // themselves but are not active in the hierarchy.
        if (!active) go.SetActive(false);
        return go;
    }

    static GameObject At(GameObject go, float x, float y, float z)
    {
        // Sets the position relative to the parent and returns the same object, so it can wrap a
        // Go call.
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Label(string name, GameObject parent, string text = "", bool active = true)
    {
        GameObject go = Go(name, parent, active);
        // Every label carries a Text; an empty text is one that show skips.
        go.AddComponent<Text>().text = text;
        return go;
    }

    static GameObject Img(string name, GameObject parent, string sprite = null)
    {
        GameObject go = Go(name, parent);
        // Without a sprite name the Image gets no sprite, which show prints as . in opponent
        // progress.
        go.AddComponent<Image>().sprite = sprite == null ? null : Spr(sprite);
        return go;
    }

    // A button with its handlers as persistent listeners (what the Unity scene wires).
    static GameObject Btn(string name, GameObject parent, params UnityAction[] onClick)
    {
        GameObject go = Go(name, parent);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        // With no handlers given, the button has an Image and a Button but nothing runs on a
        // click.
        foreach (UnityAction a in onClick) b.onClick.AddPersistentListener(a);
        return go;
    }

    /// <summary>
    /// Each call makes a new object, so two Spr("battery") calls give two separate sprites with the
    /// same name.
    /// </summary>
    static Sprite Spr(string name) => new Sprite { name = name };
    static Material Mat(string name) => new Material { name = name };
    /// <summary>
    /// For example Sprites("pipe", 3) gives pipe0, pipe1 and pipe2.
    /// </summary>
    static Sprite[] Sprites(string name, int n) => Enumerable.Range(0, n).Select(i => Spr(name + i)).ToArray();
}
