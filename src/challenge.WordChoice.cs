/*
 * Picks, shows and scrambles challenge words for a word puzzle. setChallenge and
 * SetMultiplayerWordBag read the player's level from gameController.savPlayerStats and call
 * selectedWord, which picks a dictionary by level tier and, outside multiplayer, draws again while
 * the word is in the saved solved list. setWordBag and SetMultiplayerWordBag fill UI text with
 * wordMeaning and the best score stored for gameController.wordLength. rearrangeWord,
 * shuffledWordList and shuffledWordBag produce permutations of letters or of lists, and
 * SimilarWordScore returns the Levenshtein distance between two strings.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public partial class challenge : MonoBehaviour {

    public string setChallenge()
    {
        // playerLvl must be read before selectedWord runs, because selectedWord picks its
        // dictionary tier from it.
        playerLvl = gameController.savPlayerStats["level"];
        challengeWord = GetComponent<Text>();
        word = selectedWord("none");
        challengeWord.text = word;
        return word;
    }

    public void setWordBag(string selWord)
    {
        wordBagPrefab[0].GetComponentInChildren<Text>().text = wordMeaning;
        // The best score is written only when one is stored for the current word length; otherwise
        // the label keeps its previous text.
        if (gameController.savPlayerHighScore.ContainsKey(gameController.wordLength))
        {
            highestScoreWordbag.GetComponentInChildren<Text>().text = "Your Best Score: " + (gameController.savPlayerHighScore[gameController.wordLength]).ToString();
        }
    }

    public void SetMultiplayerWordBag(string selWord)
    {
        // With isMultiplayer raised, selectedWord skips its redraw loop, so a word already in the
        // solved list is accepted; the flag is lowered again at the end of this method.
        isMultiplayer = true;
        playerLvl = gameController.savPlayerStats["level"];
        challengeWord = GetComponent<Text>();
        // The returned word is not used; the label shows selWord directly.
        selectedWord(selWord);
        challengeWord.text = selWord;
        wordBagPrefab[0].GetComponentInChildren<Text>().text = wordMeaning;
        if (gameController.savPlayerHighScore.ContainsKey(gameController.wordLength))
        {
            highestScoreWordbag.GetComponentInChildren<Text>().text = "Your Best Score: " + (gameController.savPlayerHighScore[gameController.wordLength]).ToString();
        }
        isMultiplayer = false;
    }

    /// <summary>
    /// Swaps index 1 with index Length%2 (0 for even lengths; for odd lengths it swaps index 1 with
    /// itself), then index 2 with index Length-2. The word needs at least 3 letters. Example:
    /// "planet" (6) becomes "lpanet", then "lpenat".
    /// </summary>
    public string rearrangeWord(string word)
    { //Swap letters of the word
        char[] arr = word.ToCharArray();
        char temp1 = arr[1];
        arr[1] = arr[word.Length % 2];
        arr[word.Length % 2] = temp1;
        char temp2 = arr[2];
        arr[2] = arr[word.Length - 2];
        arr[word.Length - 2] = temp2;
        return new String(arr);
    }

    /// <summary>
    /// Each letter is taken out and put back at every position from last to first, and each
    /// distinct result is kept. A word of n letters gives at most n*n strings, the original among
    /// them. Example: taking 'a' out of "abc" gives "bca", "bac" and "abc".
    /// </summary>
    public List<string> shuffledWordList(string Oriword)
    {
        List<string> sWordList = new List<string>();
        List<char> tempWord = new List<char>();
        List<char> newWord = new List<char>();

        tempWord.AddRange(Oriword);
        int cutPos = 0;

        foreach (char temp in Oriword)
        {
            tempWord.RemoveAt(cutPos);
            // newWord is the same list as tempWord, so each Insert/RemoveAt pair below returns
            // tempWord to the word minus one letter.
            newWord = tempWord;

            for (int i = 0; i < Oriword.Length; i++)
            {
                newWord.Insert(Oriword.Length - (1 + i), temp);

                string strWord = new string(newWord.ToArray());
                if (!sWordList.Contains(strWord))
                {
                    sWordList.Add(strWord);
                }
                newWord.RemoveAt(Oriword.Length - (1 + i));
            }
            newWord = null;

            // The letter goes back at its old index, so tempWord equals Oriword again before the
            // next letter is cut.
            tempWord.Insert(cutPos, temp);
            cutPos++;
        }
        return sWordList;
    }

    public string selectedWord(string selWord)  //method to pick a word set according to player's level.
    {
        loadedWordData = saveLoadManager.LoadWordList();
        if (loadedWordData == null)
        {
            solvedWordList = new List<string>();
        }
        else
        {
            solvedWordList = loadedWordData.solvedPuzzle; //get from saved list
        }

        // Tiers: above 200 uses Word8, 150–200 Word7, 100–149 Word6, 50–99 Word5, 20–49 Word4,
        // 2–19 Word3, and below 2 Word2. For example, level 150 passes >149 and gets Word7.
        if (playerLvl > 200)//pick word8
        {
            word = Word8Dictionary(selWord);
            if (!isMultiplayer)
            {
                while (solvedWordList.Contains(word))//to avoid same word duplicated
                {
                    word = Word8Dictionary(selWord);
                }
            }
        }
        else if (playerLvl > 149)
        {
            word = Word7Dictionary(selWord);
            if (!isMultiplayer)
            {
                while (solvedWordList.Contains(word))//to avoid same word duplicated
                {
                    word = Word7Dictionary(selWord);
                }
            }
        }
        else if (playerLvl > 99)
        {
            word = Word6Dictionary(selWord);
            if (!isMultiplayer)
            {
                while (solvedWordList.Contains(word))//to avoid same word duplicated
                {
                    word = Word6Dictionary(selWord);
                }
            }
        }
        else if (playerLvl > 49)
        {
            word = Word5Dictionary(selWord);
            if (!isMultiplayer)
            {
                while (solvedWordList.Contains(word))//to avoid same word duplicated
                {
                    word = Word5Dictionary(selWord);
                }
            }
        }
        else if (playerLvl > 19)
        {
            word = Word4Dictionary(selWord);
            if (!isMultiplayer)
            {
                while (solvedWordList.Contains(word))//to avoid same word duplicated
                {
                    word = Word4Dictionary(selWord);
                }
            }
        }
        else if (playerLvl > 1)
        {
            word = Word3Dictionary(selWord);
            if (!isMultiplayer)
	        {
                while (solvedWordList.Contains(word))//to avoid same word duplicated
                {
                    word = Word3Dictionary(selWord);
                }
            }
        }
        else if (playerLvl < 2)
        {
            word = Word2Dictionary(selWord);
            if (!isMultiplayer)
            {
                int draws = 0;
                // After 1000 draws a solved word is let through.
                while (solvedWordList.Contains(word) && draws++ < 1000)//to avoid same word duplicated
                {
                    word = Word2Dictionary(selWord);
                }
            }
        }

        // Each call removes at most one entry, the one at index 499, so a list of 502 entries
        // shrinks to 501.
        if(solvedWordList.Count > 500) //to avoid traffic, always keep not over 500.
        {
            solvedWordList.RemoveAt(499);
        }

        return word;
    }

    public static int SimilarWordScore(string s, string t)
    {
        // if s or t is null then return the length of t or s
        // but with checked (what if someone try to cheat by send null?)
        if (string.IsNullOrEmpty(s))
        {
            if (string.IsNullOrEmpty(t))
            {
                return 0;
            }
            return t.Length;
        }
        if (string.IsNullOrEmpty(t))
        {
            return s.Length;
        }

        int n = s.Length; // length of s
        int m = t.Length; // length of t

        // d[k,l] holds the fewest single-letter inserts, deletes or substitutions that turn the
        // first k letters of s into the first l letters of t. Example: "cat" to "cut" differs only
        // in a/u, so d[3,3] = 1.
        int[,] d = new int[n + 1, m + 1]; // matrix

        // init the matrix
        int i = 0;
        while (i <= n)
        {
            d[i, 0] = i++;
        }
        // j starts at 1 because the loop above already set d[0,0].
        int j = 1;
        while (j <= m)
        {
            d[0, j] = j++;
        }

        // start computing edit distance
        for (int k = 1; k <= n; k++)
        {
            for (int l = 1; l <= m; l++)
            {
                int cost = (t[l - 1] == s[k - 1]) ? 0 : 1;
                int Up = d[k - 1, l] + 1;
                int left = d[k, l - 1] + 1;
                int diagonal = d[k - 1, l - 1] + cost;
                d[k, l] = Mathf.Min(Mathf.Min(Up, left), diagonal);
            }
        }
        return d[n, m]; // return the last value - this is the Levenshtein distance
    }

    public List<string> shuffledWordBag(List<string> wordBag)
    {
        for (int i = 0; i < wordBag.Count; i++)
        {
            string temp = wordBag[i];
            // Random.Range with ints excludes its upper bound, so randomIndex lies in i..Count-1.
            // This is an in-place Fisher–Yates shuffle, and the returned list is the same object
            // that was passed in.
            int randomIndex = UnityEngine.Random.Range(i, wordBag.Count);
            wordBag[i] = wordBag[randomIndex];
            wordBag[randomIndex] = temp;
        }
        return wordBag;
    }
}
