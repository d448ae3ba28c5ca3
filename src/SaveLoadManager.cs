/*
 * Persists game state with BinaryFormatter: the player snapshot goes to binary.wm and the
 * solved-word list to wordpuzzle.sd under Application.persistentDataPath, and the player snapshot
 * also goes as a byte array through GPG_CloudSaveSystem. Saving builds a playerData or
 * WordDictData whose constructor reads the current values from gameController and challenge, so
 * the snapshot is whatever those hold at call time. Each load installs SaveDataBinder, which
 * throws for any type outside its allow-list. Cloud loading is split: ProcessCloudData stores the
 * result and raises hasCloudDataLoaded, and LoadCloudPlayer only hands back that stored result.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


public static class saveLoadManager {

    public static bool hasCloudDataLoaded;

    static byte[] dataToSaveToCloud = null;

    static playerData dataLoadedFromCloud;

    public static string savParippu;

    public static void savePlayer(){
        // Must run before playerData is built, because its constructor copies savParippu into the
        // snapshot.
        savParippu = FtueScript.Instance.MakeParippu();


		BinaryFormatter bFormatter = new BinaryFormatter ();
		playerData savePlayerData = new playerData ();

        // FileMode.Create replaces any earlier save in full.
        FileStream file = new FileStream(Application.persistentDataPath + "/binary.wm", FileMode.Create);
        bFormatter.Serialize(file, savePlayerData);
        file.Close();

    }


    public static playerData LoadPLayer(){

        // Returns null when no save exists. A Deserialize failure, including a type refused by
        // SaveDataBinder, propagates to the caller.
        if( File.Exists(Application.persistentDataPath + "/binary.wm")){

            BinaryFormatter bFormatter = new BinaryFormatter();
            bFormatter.Binder = new SaveDataBinder();
            // Closed also when Deserialize throws on a damaged file.
            using FileStream file = new FileStream(Application.persistentDataPath + "/binary.wm", FileMode.Open);
            // 'as' gives null if the file's root object is a different allowed type, such as
            // WordDictData.
            playerData loadedPlayer = bFormatter.Deserialize(file) as playerData;
            file.Close();
            return loadedPlayer;
        }else{

            return null;
        }
    }


    public static void SaveWordList()
    {
        BinaryFormatter bFormatter = new BinaryFormatter();
        WordDictData saveWordData = new WordDictData();

        FileStream file = new FileStream(Application.persistentDataPath + "/wordpuzzle.sd", FileMode.Create);
        bFormatter.Serialize(file, saveWordData);
        file.Close();

    }


    public static WordDictData LoadWordList()
    {

        if (File.Exists(Application.persistentDataPath + "/wordpuzzle.sd"))
        {

            BinaryFormatter bFormatter = new BinaryFormatter();
            bFormatter.Binder = new SaveDataBinder();
            using FileStream file = new FileStream(Application.persistentDataPath + "/wordpuzzle.sd", FileMode.Open);
            WordDictData loadedDict = bFormatter.Deserialize(file) as WordDictData;
            file.Close();
            return loadedDict;
        }
        else
        {

            return null;
        }
    }




    //Save to cloud
    public static void saveCloudPlayer()
    {



        savParippu = FtueScript.Instance.MakeParippu();
        //Convert to cloud;
        BinaryFormatter bFormatter = new BinaryFormatter();
        MemoryStream stream = new MemoryStream();
        playerData savePlayerData = new playerData();


        bFormatter.Serialize(stream, savePlayerData);

        // The full serialized snapshot goes to the cloud as one byte array.
        dataToSaveToCloud = stream.ToArray();

        GPG_CloudSaveSystem.Instance.SaveToCloud(dataToSaveToCloud);

        stream.Close();







    }

    public static playerData LoadCloudPlayer()
    {




        // Returns null until ProcessCloudData has decoded valid data, and null again after it
        // receives null or unreadable data. hasCloudDataLoaded tells whether any answer has
        // arrived.
        return dataLoadedFromCloud;



    }


    //Processed from gpCloudSaveSystem
    public static void ProcessCloudData (byte[] dataToLoad){
		if (dataToLoad != null) {
            
            try
            {
                BinaryFormatter bFormatter = new BinaryFormatter();
                bFormatter.Binder = new SaveDataBinder();
                // The stream wraps dataToLoad itself, so the Write copies the same bytes over
                // themselves and the Seek puts the position back to 0 for Deserialize.
                MemoryStream stream = new MemoryStream(dataToLoad);

                //Convert Back
                stream.Write(dataToLoad, 0, dataToLoad.Length);
                stream.Seek(0, SeekOrigin.Begin);

                Debug.Log("loading cloud...");

                dataLoadedFromCloud = bFormatter.Deserialize(stream) as playerData;
                stream.Close();

                hasCloudDataLoaded = true;//helps to block game data controller


            }
            catch
            {

                Debug.Log("Serialization error");
                dataLoadedFromCloud = null;
                // Failure still sets the flag, as does null input below, so code waiting on
                // hasCloudDataLoaded is released, with LoadCloudPlayer then returning null.
                hasCloudDataLoaded = true;
            }


        } else {
			
			Debug.Log ("cloud data is null");
            dataLoadedFromCloud = null;
            hasCloudDataLoaded = true;



        }

	}

}


/// <summary>
/// Allows only primitives, string, DateTime, TimeSpan, the two save classes, the three multiplayer
/// message classes, arrays of these, and
/// System.Collections.Generic types from the core library whose type arguments pass the same check.
/// Example: Dictionary&lt;int, Dictionary&lt;string,int&gt;&gt; passes by checking int, then
/// Dictionary&lt;string,int&gt;, then string and int.
/// </summary>
sealed class SaveDataBinder : SerializationBinder {

    /// <summary>
    /// Called by BinaryFormatter for each type named in the stream; the exception aborts the whole
    /// Deserialize call.
    /// </summary>
    public override System.Type BindToType(string assemblyName, string typeName)
    {
        // GetType returns null for a name it cannot resolve, which is refused the same way as a
        // disallowed type.
        System.Type type = System.Type.GetType(typeName + ", " + assemblyName);

        if (type == null || !IsAllowed(type))
        {
            throw new SerializationException("Type not allowed in save data: " + typeName);
        }

        return type;
    }

    static bool IsAllowed(System.Type type)
    {
        if (type.IsArray)
        {
            // Example: int[] is checked as int, and string[] (playerData.questReward) as string.
            return IsAllowed(type.GetElementType());
        }

        if (type.IsPrimitive || type == typeof(string) || type == typeof(System.DateTime) || type == typeof(System.TimeSpan)
            || type == typeof(playerData) || type == typeof(WordDictData)
            || type == typeof(serializableVector2Class) || type == typeof(serializableProfileCalss) || type == typeof(serializableProfileNoFbClass))
        {
            return true;
        }

        // Only the core library's System.Collections.Generic counts; a same-named namespace in
        // another assembly fails. Example: List<int> passes because int is primitive, while
        // List<object> fails because object matches none of the checks above.
        if (type.Assembly == typeof(object).Assembly && type.Namespace == "System.Collections.Generic")
        {
            foreach (System.Type argument in type.GetGenericArguments())
            {
                if (!IsAllowed(argument))
                {
                    return false;
                }
            }

            return true;
        }

        return false;
    }
}



/// <summary>
/// Snapshot of the player's saved state. Every field is filled when the object is constructed, from
/// gameController except parippu, which comes from saveLoadManager.
/// </summary>
[System.Serializable]
public class playerData{

    public System.Collections.Generic.Dictionary<string, int> playerStats;

    public System.Collections.Generic.Dictionary<string, int> powerShard;
    public System.Collections.Generic.Dictionary<int, int> playerHighScore;
    public System.Collections.Generic.Dictionary<string, int> fitueValues;
    public System.Collections.Generic.Dictionary<string, int> powerBagCharges;
    public System.Collections.Generic.Dictionary<string, int> skillTreePoints;
    public System.Collections.Generic.Dictionary<string, int> playerInventory;
    public System.Collections.Generic.Dictionary<string, int> vaultKeys;

    public System.TimeSpan totalTimePlayed;

    public System.DateTime timeStartedPlaying;
    public System.DateTime questTimer;

    public System.Collections.Generic.List<int> playerMedals;
	public float winStreakBonus;
	public bool hasRated;
	public System.Collections.Generic.Dictionary<string, int> purchaseDict;

    public System.Collections.Generic.Dictionary<string, string> localizedPrice;

	public System.Collections.Generic.Dictionary<string, string> timers;

    public string playerHeartTimer;



	public string parippu;




	public string[] questReward;
	public System.Collections.Generic.Dictionary<int,System.Collections.Generic.Dictionary<string,int>>currentQuestData;
	public bool isQuestDone;
	public int[] questRewardClaimed;

	public playerData(){
        // The collections are stored by reference, so the snapshot shares them with gameController
        // and is serialized with whatever they hold at that moment.
        powerBagCharges = gameController.savPowerBagCharges;
        playerStats = gameController.savPlayerStats;
        playerHeartTimer = gameController.savPlayerHeartTimer;
		playerInventory = gameController.savPlayerInventory;
		playerMedals = gameController.savPlayerMedals;
		playerHighScore = gameController.savPlayerHighScore;
		winStreakBonus = gameController.savWinStreakBonus; 
		powerShard = gameController.savPowerShard; 
		skillTreePoints = gameController.savSkilltree;
		vaultKeys = gameController.savVaultKeys;
		fitueValues = gameController.savFitueValues;
		hasRated = gameController.savHasRated;
		purchaseDict = gameController.savPurchaseDict; 
		timeStartedPlaying = gameController.savTimeStartedPlaying;
		// Derived rather than read from gameController: a start time 90 minutes ago, for example,
		// gives a TimeSpan of 1:30:00.
		totalTimePlayed = System.DateTime.Now.Subtract (gameController.savTimeStartedPlaying);
		localizedPrice = gameController.savLocalizedPrice;
		timers = gameController.savTimers;
		parippu = saveLoadManager.savParippu;


        questTimer = gameController.savQuestTimer;
		currentQuestData = gameController.savCurrentQuestData; 
		isQuestDone = gameController.savIsQuestDone; 
		questReward = gameController.savQuestReward;
		questRewardClaimed = gameController.savQuestRewardClaimed;



	}
}


[System.Serializable]
public class WordDictData{

    public System.Collections.Generic.List<string> solvedPuzzle;


    public WordDictData()
    {

        // Holds the same list instance as challenge.solvedWordList, so the saved list is whatever
        // that list contains when SaveWordList runs.
        solvedPuzzle = challenge.solvedWordList;


    }



}
