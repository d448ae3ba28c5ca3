/*
 * Chooses the challenge word for a two-letter round and stores its meaning. A single-player round
 * draws a random key from a fixed table of two-letter words, while a multiplayer round takes the
 * word it is given. Either way the word and its meaning go into static fields that every instance
 * shares.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public partial class challenge : MonoBehaviour {

    /// <summary>
    /// Static, so every instance sees the word chosen by the latest Word2Dictionary call.
    /// </summary>
    static string word;
    public GameObject _gamecontroller;
    public GameObject[] wordBagPrefab;
    public GameObject highestScoreWordbag;
    private int playerLvl;
    private Text challengeWord;
    private static string wordMeaning;
    public static List<string> solvedWordList;
 
    private WordDictData loadedWordData;
    /// <summary>
    /// Chooses whether Word2Dictionary keeps the caller's word or picks a random one.
    /// </summary>
    private bool isMultiplayer;

    private string Word2Dictionary(string selWord) {
        //Used to produce a dictionary for only the 2 letter words
        var twoLetterDict = new Dictionary<string, string>() {
            // dictionary for 2 letter words 
            { "GO", "A Board Game For Two Players Who Place Counters On A Grid" },
            { "OX", "Any Of Various Wild Bovines Especially Of The Genera Bos Or Closely Related Bibos"},
            { "PH", "(From Potential Of Hydrogen) The Logarithm Of The Reciprocal Of Hydrogen-Ion Concentration In Gram Atoms Per Liter"},
            { "AB", "The Blood Group Whose Red Cells Carry Both The A And B Antigens"},
            { "XX", "(Genetics) Normal Complement Of Sex Chromosomes In A Female"},
            { "XY", "(Genetics) Normal Complement Of Sex Chromosomes In A Male"},
            { "MS", "A Form Of Address For A Woman"},
            { "MU", "The 12Th Letter Of The Greek Alphabet"},
            { "AS", "Used To Convey Relative Extend Or Degree"},
            { "PI", "The 16Th Letter Of The Greek Alphabet"},
            { "AW", "An Exclamation"},
            { "ER", "An Expression Of Hesitation"},
            { "DO", "The Syllable Naming The First (Tonic) Note Of Any Major Scale In Solmization"},
            { "RE", "The Syllable Naming The Second (Supertonic) Note Of Any Major Scale In Solmization"},
            { "MI", "The Syllable Naming The Third (Mediant) Note Of Any Major Scale In Solmization"},
            { "NO", "A Negative"},
            { "AD", "A Public Promotion Of Some Product Or Service"},
            { "MA", "Informal Terms For A Mother"},
            { "IN", "Currently Fashionable"},
            { "UP", "Towards A Higher Position"},
            { "ON", "In Operation Or Operational"},
            { "CE", "Of The Period Coinciding With The Christian Era"},
            { "BC", "Before The Christian Era"},
            { "SO", "In A Manner That Facilitates"},
            { "BY", "So As To Pass A Given Point"},
            { "BE", "Spend Or Use Time"},
            { "YO", "A Call For Effort"}
        };

        // In multiplayer, selWord must match a table key exactly, in uppercase. Otherwise the
        // lookup below throws KeyNotFoundException, or ArgumentNullException for null.
        if (isMultiplayer) {
            word = selWord;
        } else {
            // With the 27 entries this yields an index from 0 to 26, so ElementAt always finds a
            // pair.
            int randomwordPick = UnityEngine.Random.Range(0, twoLetterDict.Count); //it isn't inclusive so no need for -1
            word = twoLetterDict.ElementAt(randomwordPick).Key;
        }
        
        // Both branches share this lookup. The meaning stays in the static field until the next
        // call.
        wordMeaning = twoLetterDict[word];

        // Same value now held in the static word field.
        return word;
    }
}
