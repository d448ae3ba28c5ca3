/*
 * Runs a three-quest daily panel that renews once more than eight hours have passed since the
 * stored quest timer. Opening the panel through ShowQuestOnIconClick or StartQuest calls
 * SetUpQuestGameObjects. That method first lets MakeCurrentQuestDict draw a new set from the
 * ConstructQuestDataDict catalogue, then draws each row. Each quest is saved in gameController as
 * a single entry mapping the quest name to its remaining count. Gameplay calls TrackQuestProgress
 * to count a quest down. Clicking a finished row's reward runs ParseRewards, which pays out, marks
 * that row claimed and saves through saveLoadManager.savePlayer.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using Firebase.Analytics;
using UnityEngine.Events;


public class SetUpQuest : MonoBehaviour
{
    /// <summary>
    /// Set in Start so other scripts can reach this instance through the class.
    /// </summary>
    public static SetUpQuest  questScript = null;
    public GameObject[] questText;
    public GameObject[] rewardText;
    public GameObject[] questTargetnumber;
    public GameObject[] questProgressRing;
    public GameObject[] questDoneTickMark;
    public GameObject comeBackLater;
    public GameObject[] questLock;
    public GameObject[] questBlocks;
    public GameObject questBlocksContainer;

    public static bool hasPowerUsed;
    public static bool isTrackingBinary;
    /// <summary>
    /// Once TrackQuestProgress changes a count this turns true, and every later call on this
    /// instance returns without changing anything; this class never clears it.
    /// </summary>
    private  bool hasTrackedOnce;
    private static int hasRewardClaimed;
  
    /// <summary>
    /// Badge shown once the eight-hour window has passed and a new set can be started.
    /// </summary>
    public GameObject questReady;
    /// <summary>
    /// Badge shown while some finished quest still has its reward unclaimed.
    /// </summary>
    public GameObject rewardReady;

    /// <summary>
    /// Clickable object of the third quest row; its Button listener is replaced with the rate,
    /// login or invite action that row asks for.
    /// </summary>
    public GameObject q3FbLoginQuestClick;
    public GameObject startQuest;
    private static UnityAction rx;
    private static UnityAction ry;

    // Use this for initialization
    void Start()
    {
        questScript = this.gameObject.GetComponent<SetUpQuest>();

        // Runs at start so both badges reflect the saved quest state before the panel is ever
        // opened.
        ShowQuestCompleteButNotClaimed();
    }

    /// <summary>
    /// Below level 2 it only shows a notice. Otherwise it picks a panel state from the hours since
    /// savQuestTimer. Example: timer 10:00 and now 15:00 gives 5 hours; if all three rewards are
    /// claimed it shows "come back at 18:00", if not it draws the current quests; past 8 hours it
    /// offers the start button instead.
    /// </summary>
    public void ShowQuestOnIconClick()
    {

        if (gameController.savPlayerStats["level"] < 2)
        {
            comeBackLater.SetActive(true);
            comeBackLater.GetComponent<Text>().text = "Unlocks At Level 2. Please Come Back When You Reach Level 2";
            return;
        }
      
            // Must run before the branches below, which read the savIsQuestDone flag it refreshes.
            CheckIfQuestIsDone();
        var timeSinceDeal = System.DateTime.Now.Subtract(gameController.savQuestTimer);
        double totalHrs = timeSinceDeal.TotalHours;
        // Reopening time shown in the message, formatted as 24-hour HH:mm.
        var hrsToComeBack = gameController.savQuestTimer.AddHours(8);
     
        if (gameController.savIsQuestDone && totalHrs < 8)
        {
            questBlocksContainer.SetActive(false);
            comeBackLater.SetActive(true);

            comeBackLater.GetComponent<Text>().text = "Please Come Back At " + hrsToComeBack.ToString("HH:mm") + " Hrs For More Quests!";
            questReady.SetActive(false);
        }
        else if (totalHrs < 8 && !gameController.savIsQuestDone)
        {
            SetUpQuestGameObjects();
            questBlocksContainer.SetActive(true);
            comeBackLater.SetActive(false);
        }
        else if (totalHrs > 8)
        {
          
            // Drawing waits for the player to press this button, which calls StartQuest.
            startQuest.SetActive(true);
            comeBackLater.SetActive(false);

        }
    }

    /// <summary>
    /// Uses the same eight-hour test as MakeCurrentQuestDict, so by the time the data is saved a
    /// new set has been drawn and the timer moved to now.
    /// </summary>
    public void StartQuest()
    {
        var timeSinceDeal = System.DateTime.Now.Subtract(gameController.savQuestTimer);
        double totalHrs = timeSinceDeal.TotalHours;
        if (totalHrs > 8)
        {
            SetUpQuestGameObjects();
            questBlocksContainer.SetActive(true);
            comeBackLater.SetActive(false);
            questReady.SetActive(false);
            saveLoadManager.savePlayer();
        }
    }

    /// <summary>
    /// Lights questReady after eight hours, and lights rewardReady at the first row whose quest
    /// count is 0 while its claimed flag is still 0.
    /// </summary>
    void ShowQuestCompleteButNotClaimed()
    {
        var timeSinceDeal = System.DateTime.Now.Subtract(gameController.savQuestTimer);
        double totalHrs = timeSinceDeal.TotalHours;
        if (totalHrs > 8)
        {
            questReady.SetActive(true);
        }
        string item = string.Empty;
        for (int i = 0; i < 3; i++)
        {
            // The first key of the row's dictionary is its quest name; a missing row or an empty
            // dictionary throws here and ends the scan, as before any quest set exists.
            try
            {
                //current quest reference
                 item = gameController.savCurrentQuestData[i].Keys.ToArray()[0];
            }
            catch
            {
                break;
            }

            if (!string.IsNullOrEmpty(item) && gameController.savQuestRewardClaimed[i] == 0 && gameController.savCurrentQuestData[i][item] == 0)
            {
                rewardReady.SetActive(true);
                return;
            }

        }
    }


    /// <summary>
    /// Quest catalogue: category index, then quest name mapped to its target count. It is rebuilt
    /// on every call. Names double as lookup keys for GetOriginalQuestItemCount and as the text
    /// TrackQuestProgress matches, so each must stay unique and contain the word the tracker
    /// passes.
    /// </summary>
    private Dictionary<int, Dictionary<string, int>> ConstructQuestDataDict()
    {
      return   new Dictionary<int, Dictionary<string, int>>()
        {

            {0,new Dictionary<string, int>()
                {
                    { "Solve 3 Words In A Row ", 3 },
                    {"solve 5 words In A Row",5 },
                     {"solve 6 words In A Row",6 },
                    {"solve 7 words In A Row",7 },
                    {"solve 8 words In A Row",8 },
                    {"solve 9 words In A Row",9 }

                }},
            {1, new Dictionary<string, int>()
                {
                    {"Earn 3 three star Victories in a session",3 },
                    {"Earn 4 three star Victories in a session",4},
                    {"Earn 5 three star Victories in a session",5 },
                     {"Earn 6 three star Victories in a session",6 },
                    {"Earn 7 three star Victories in a session",7 }
                }},

        {2, new Dictionary<string, int>()
                {
                    {"Win 3 Games Without Using Power",3 },
                    {"Win 4 Games Without Using Power",4 },
                    {"Win 5 Games Without Using Power",5 },
                    {"Win 6 Games Without Using Power",6 },
                    {"Win 7 Games Without Using Power",7 },
                       {"Win 8 Games Without Using Power",8 }

                }},

        {3, new Dictionary<string, int>()
                {
                    {"Win 3 Blue (Rare) Keys In One Session",3 },
                    {"Win 4 Blue (Rare) Keys In One Session",4 },
                    {"Win 5 Blue (Rare) Keys In One Session",5 },
                     {"Win 6 Blue (Rare) Keys In One Session",6 },
                    {"Win 7 Blue (Rare) Keys In One Session",7 },
                    {"Win 8 Blue (Rare) Keys In One Session",8 }
                 }},
        };
    }



    /// <summary>
    /// A row whose remaining count is below 1 is drawn as done, with a full ring, a tick and the
    /// counter hidden. For the first unfinished row, the ring shows the fraction done: target 5
    /// with 2 remaining gives 1 - 2/5 = 0.6 and the label "3|5". The method returns after that row,
    /// so rows after it keep their lock and earlier content.
    /// </summary>
    public void SetUpQuestGameObjects()
    {
        // Must come first: it may replace the saved quests, rewards and timer that the loop reads.
        MakeCurrentQuestDict();
        for (int i = 0; i < 3; i++)
        {

            //we need key , i.e Name 
            //current quest reference
            var KeyFirstItem = gameController.savCurrentQuestData[i].ElementAt(0).Key;
            //gets cuttent count of item which is updated by track progress of quest
            int CurrentItemCount = gameController.savCurrentQuestData[i][KeyFirstItem];
            //gets original count of item from original dict
            int OriginalItemCount = GetOriginalQuestItemCount(KeyFirstItem);
            //after original count of item key has been achieved we do it as if current count is done
            if (CurrentItemCount < 1)
            {
                questText[i].GetComponent<Text>().text = KeyFirstItem;
                rewardText[i].GetComponent<Text>().text = gameController.savQuestReward[i];
                questProgressRing[i].GetComponent<Image>().fillAmount = 1f;
                // Target minus remaining is the number of steps done; the label is hidden two
                // lines below.
                questTargetnumber[i].GetComponent<Text>().text = (OriginalItemCount- CurrentItemCount).ToString();
                questBlocks[i].SetActive(true);
                questLock[i].SetActive(false);
                questDoneTickMark[i].SetActive(true);
                questTargetnumber[i].SetActive(false);
               
                // Greys any claimed rows and saves the player.
                IfRewardIsClaimed();

            }
            else
            {
                questText[i].GetComponent<Text>().text = KeyFirstItem;
                rewardText[i].GetComponent<Text>().text = gameController.savQuestReward[i];
                questBlocks[i].SetActive(true);
                questLock[i].SetActive(false);
                //we set up progress ring accordingly to show how close we are to finishing quest
                //target number tells us present count
                questProgressRing[i].GetComponent<Image>().fillAmount = 1f - (float)CurrentItemCount / OriginalItemCount;
                //original cont to compare
                questTargetnumber[i].GetComponent<Text>().text = (OriginalItemCount - CurrentItemCount).ToString() +"|"+OriginalItemCount.ToString();
                // Animates the rings from empty up to the fill amounts just set.
                StartCoroutine(FillProgressCircle());
                return;

            }

             
           
           
        }
        // Started once: a second run would read the first one's partial fill as its target.
        StartCoroutine(FillProgressCircle());
    }

    /// <summary>
    /// Runs only when more than eight hours have passed. It resets the timer to now and gives each
    /// of the three rows a quest from a different category, a random reward and claimed flag 0.
    /// Integer Random.Range excludes its upper bound, so an index always lies between 0 and Count -
    /// 1.
    /// </summary>
    void  MakeCurrentQuestDict()
    {
        var timeSinceDeal = System.DateTime.Now.Subtract(gameController.savQuestTimer);
        double totalHrs = timeSinceDeal.TotalHours;
        if (totalHrs> 8)
        {
        gameController.savCurrentQuestData = new Dictionary<int, Dictionary<string, int>>();
            gameController.savQuestTimer = System.DateTime.Now;

            List<int> takenCategories = new List<int>();
        for (int i = 0; i < 3; i++)
            {
                 // The catalogue has four categories and at most two are taken, so redrawing until
                 // an unused index appears always ends.
                 var randomDictNo = Random.Range(0, ConstructQuestDataDict().Count);
                 
                while (takenCategories.Contains(randomDictNo))
                {
                    randomDictNo = Random.Range(0, ConstructQuestDataDict().Count);
                }
                takenCategories.Add(randomDictNo);
                var randomQuestDictNo = Random.Range(0, ConstructQuestDataDict()[randomDictNo].Count);
                var randomQuest = ConstructQuestDataDict()[randomDictNo].ElementAt(randomQuestDictNo).Key;
                // The row stores the quest name with its full target; tracking counts it down
                // toward 0.
                gameController.savCurrentQuestData[i] = new Dictionary<string, int>() { { randomQuest, ConstructQuestDataDict()[randomDictNo][randomQuest] } };
             
                gameController.savQuestReward[i] = SetReward();

                gameController.savQuestRewardClaimed[i] = 0;


            }
            // Runs after the loop so it can overwrite row 2's random quest.
            SetLastQuestDifferent();
            gameController.savIsQuestDone = false;

        }

    }

    /// <summary>
    /// Replaces row 2 with a one-step action quest: rating if not yet rated, else a Facebook login
    /// if none is recorded, else a friend invite while the fblogin value is below 5. If none
    /// applies, the random quest stays. These names are not in the catalogue, so
    /// GetOriginalQuestItemCount reaches its keyword branch and binds the row's button.
    /// </summary>
    private void SetLastQuestDifferent()
    {
        if (!gameController.savHasRated || gameController.savFitueValues["hasRated"] == 0)
        {
            gameController.savCurrentQuestData[2] = new Dictionary<string, int>() { { "Touch To Rate the game!", 1 } };
            gameController.savQuestReward[2] = "100 Credits";
        }
        else if (gameController.savFitueValues["fblogin"] == 0)
        {
            gameController.savCurrentQuestData[2] = new Dictionary<string, int>() { { "Touch To Login To Facebook", 1 } };
            gameController.savQuestReward[2] = "100 Credits";
        }
        else if (gameController.savFitueValues["fblogin"] < 5)
        {
            gameController.savCurrentQuestData[2] = new Dictionary<string, int>() { { "Touch To Invite A Friend", 1 } };
            gameController.savQuestReward[2] = "50 Credits";
        }
    }

    /// <summary>
    /// Picks one of twelve reward labels with equal chance. ParseRewards later splits the label on
    /// spaces, reading the first word as the amount for credits and powercells and the key word for
    /// keys.
    /// </summary>
    private string SetReward()
    {
        string[] rewardArr = { "20 Credits", "25 Credits", "30 Credits", "35 Credits", "40 Credits", "45 Credits", "5 Powercells", "7 Powercells", "10 Powercells", "Rare key", "Epic Key", "Legendary Key"};
        return rewardArr[Random.Range(0, rewardArr.Count())];
    }


    /// <summary>
    /// When the object has no Button, the onClick access throws; the catch adds a Button and binds
    /// the action there. RemoveAllListeners clears only listeners added from script.
    /// </summary>
    void AddButtonAndDelegateToLastQuestDifferent(System.Action delegateMethod)
    {
        try
        {
            q3FbLoginQuestClick.GetComponent<Button>().onClick.RemoveAllListeners();
            q3FbLoginQuestClick.GetComponent<Button>().onClick.AddListener(() => { delegateMethod(); });
        }
        catch
        {
            q3FbLoginQuestClick.AddComponent<Button>();
            q3FbLoginQuestClick.GetComponent<Button>().onClick.AddListener(() => {  delegateMethod(); });
        }
        
        
    }

    /// <summary>
    /// Binds row 2's button the same way, but the listener checks the login state at click time: it
    /// logs in first if needed, and otherwise opens the friend invite.
    /// </summary>
    void QuestInviteFriendDelegate()
    {
        try
        {
            q3FbLoginQuestClick.GetComponent<Button>().onClick.RemoveAllListeners();
            q3FbLoginQuestClick.GetComponent<Button>().onClick.AddListener(() => {
                if (!FB.IsLoggedIn)
                {
                    multiplayerLogin.multiplayerLoginScript.OnQuestFbLoginClick();
                }
                else
                {
                    multiplayerLogin.multiplayerLoginScript.FaceBookFriendsInvite();
                }
            });
        }
        catch
        {
            q3FbLoginQuestClick.AddComponent<Button>();
            q3FbLoginQuestClick.GetComponent<Button>().onClick.AddListener(() => {
                if (!FB.IsLoggedIn)
                {
                    multiplayerLogin.multiplayerLoginScript.OnQuestFbLoginClick();
                }
                else
                {
                    multiplayerLogin.multiplayerLoginScript.FaceBookFriendsInvite();
                }
            });
        }

    }

    /// <summary>
    /// Returns the target count for a quest name: the exact catalogue match first, then a keyword
    /// fallback for row-2 action quests, which returns 1 and rebinds the row button as a side
    /// effect. Any other name gives 0. It is called on every row draw and on each reset in
    /// TrackQuestProgress.
    /// </summary>
    int GetOriginalQuestItemCount(string quest)
    {
        foreach (var item in ConstructQuestDataDict())
        {
            foreach (var q in item.Value)
            {
                if(q.Key == quest)
                {
                    return q.Value;
                }
            }
        }
        //if quest is not in it above return value
        if (quest.Contains("Rate"))
        {
            // Each call replaces the listener added before, so a redrawn panel still runs it once.
            AddButtonAndDelegateToLastQuestDifferent(buttonsManager.buttonsManagerScript.RateOnPlayStore);
            return 1;
        }
        else if (quest.Contains("Facebook"))
        {
            AddButtonAndDelegateToLastQuestDifferent(multiplayerLogin.multiplayerLoginScript.OnQuestFbLoginClick);
            return 1;
        }
        else if (quest.Contains("Invite"))
        {
            QuestInviteFriendDelegate();
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// The set counts as done only when none of the three claimed flags is 0; the first 0 found
    /// clears the flag.
    /// </summary>
    void CheckIfQuestIsDone()
    {
        for (int i = 0; i < 3; i++)
        {
            if (gameController.savQuestRewardClaimed[i] == 0)
            {
                gameController.savIsQuestDone = false;

                return;
            }
        }
        gameController.savIsQuestDone = true;
    }

    /// <summary>
    /// Only the first row whose count is still above 0 is examined, and the method returns after it
    /// whether or not it matched. That row changes only if its name contains item, ignoring case.
    /// State 0 resets it to its full target; any other state subtracts one, never going below 0.
    /// Example: row 0 done, row 1 "Earn 4 three star Victories in a session" at 4, item "three
    /// star", state 1 gives 3.
    /// </summary>
    public void TrackQuestProgress(string item, int state)
    {
        if (!hasTrackedOnce)
        {
                for (int i = 0; i < gameController.savCurrentQuestData.Count; i++)
                {
                List<string> questKeys = gameController.savCurrentQuestData[i].Keys.ToList();
                foreach (var ky in questKeys)
                {
                    if (gameController.savCurrentQuestData[i][ky] > 0)
                    {
                            //if win tracking is being called and quest has win quest than reduce method
                            if (ky.ToLower().Contains(item.ToLower()))
                            {
                            //state 0 resets the quest to its original count
                            if (state == 0)
                            {
                                gameController.savCurrentQuestData[i][ky] = GetOriginalQuestItemCount(ky);
                                hasTrackedOnce = true;
                            }
                            else
                            {
                                gameController.savCurrentQuestData[i][ky]--;
                                if (gameController.savCurrentQuestData[i][ky] < 0)
                                {
                                    gameController.savCurrentQuestData[i][ky] = 0;
                                }
                                hasTrackedOnce = true;
                            }
                               
                             }
                            return;

                        }

                    }
            }

        }
    }

    /// <summary>
    /// Fills the rings one after another in array order, each from 0 to the fill it holds when its
    /// turn starts. Each ring takes about 3 seconds, because t grows by deltaTime/3 each frame
    /// until it reaches 1.
    /// </summary>
    IEnumerator FillProgressCircle()
    {
        foreach (var obj in questProgressRing)
        {
            float targetFillAmt = obj.GetComponent<Image>().fillAmount;
            Image fillimg = obj.GetComponent<Image>();
            float currentFillAmt = 0;
            float timetofill = 3f;
            float t = 0;
            while (t < 1)
            {
                t += Time.deltaTime / timetofill;
                fillimg.fillAmount = Mathf.Lerp(currentFillAmt, targetFillAmt, t);
                yield return null;
            }
        }
       
    }

    /// <summary>
    /// Click handler that receives a reward label. It plays a sound and splits the label text on
    /// spaces. It then pays out and hides the mask, which is the second child of the label's
    /// parent. Example: "25 Credits" splits into ["25","Credits"] and adds 25 credits. Keys are
    /// paid only while the vault holds fewer than 6. A "Claimed" label matches no branch, so it
    /// pays nothing again.
    /// </summary>
    public void ParseRewards(GameObject rewardTxt)
    {
        PlayAudio.Instance.playAudioInstance(21);
        List<string> rewardInString = rewardTxt.GetComponent<Text>().text.Split(' ').ToList();
        GameObject mask = rewardTxt.transform.parent.GetChild(1).gameObject;
        if (rewardInString.Contains("Credits"))
        {
            mask.SetActive(false);
            int coins;
            int.TryParse(rewardInString[0], out coins);
            gameController.savPlayerStats["credits"] += coins;
        }
        else if (rewardInString.Contains("Powercells"))
        {
            mask.SetActive(false);
            int powerCount;
            int.TryParse(rewardInString[0], out powerCount);
            gameController.savPlayerInventory["battery"] += powerCount;
        }
        else if (rewardInString.Contains("Rare") && gameController.savVaultKeys["total"] < 6)
        {
            mask.SetActive(false);
            gameController.savVaultKeys["rare"]++;
            gameController.savVaultKeys["total"]++;
            
        }
        else if (rewardInString.Contains("Epic") && gameController.savVaultKeys["total"] < 6)
        {
            mask.SetActive(false);
            gameController.savVaultKeys["epic"]++;
            gameController.savVaultKeys["total"]++;
        }
        else if (rewardInString.Contains("Legendary") && gameController.savVaultKeys["total"] < 6)
        {
            mask.SetActive(false);
            gameController.savVaultKeys["legendary"]++;
            gameController.savVaultKeys["total"]++;
        }
        else
        {
            // Nothing paid, as for a key reward while the vault is full: the quest stays unclaimed.
            return;
        }
        // Only the finished quest whose reward was clicked is marked claimed.
        for (int i = 0; i < 3; i++)
        {
            string item = questText[i].GetComponent<Text>().text;
            // The row's displayed quest text is used as the key into its saved dictionary, and the
            // clicked label must be this row's reward object.
            if (!string.IsNullOrEmpty(item) && gameController.savCurrentQuestData[i][item] == 0 && rewardText[i] == rewardTxt)
            {
               gameController.savQuestRewardClaimed[i] = 1;
                gameController.savQuestReward[i] = "Claimed";
                Debug.Log("claimed");
                // The analytics event name carries the player's level and the row index.
                FirebaseAnalytics.LogEvent("Player_level_"+ gameController.savPlayerStats["level"].ToString()+ "_quest_" + i);
                IfRewardIsClaimed();
            }
        }

        
        
    }

    /// <summary>
    /// Greys every claimed row and hides its tick, refreshes the badges, then saves. Each drawing
    /// of a finished row or each claim therefore persists the player.
    /// </summary>
    private void IfRewardIsClaimed()
    {
        for (int i = 0; i < 3; i++)
        {
            if (gameController.savQuestRewardClaimed[i] ==1)
            {
                questDoneTickMark[i].SetActive(false);
                questText[i].GetComponent<Text>().color = Color.grey;
                rewardText[i].GetComponent<Text>().color = Color.grey;
                rewardText[i].transform.parent.gameObject.GetComponent<Text>().color = Color.grey;
                ShowQuestCompleteButNotClaimed();

            }
        }
        

        saveLoadManager.savePlayer();
    }
    
}
