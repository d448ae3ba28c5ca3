/*
 * Serializable payloads that copy static game state when they are constructed: board positions
 * with the current word tagged 'P', Facebook identity with level and name, or just the level
 * tagged 'L'; the static fields they read must be filled before construction.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class serializableVector2Class
{
    /// <summary>
    /// Positions are flattened as x,y pairs, so (1,2),(3,4) becomes [1,2,3,4], twice the position
    /// count.
    /// </summary>
    public List<float> serilizableVector ;
    public char messageCode;
    public string word;

    public serializableVector2Class()
    {
        messageCode = 'P';
        serilizableVector = vectorTwo();
        word = gameController.wordOri;
    }

    List<float> vectorTwo()
    {
        List<float> vList = new List<float>();
        foreach(Vector2 vector in gameController.boardPositions)
        {
            vList.Add(vector.x);
            vList.Add(vector.y);
        }
        return vList;
    }
}

[System.Serializable]
public class serializableProfileCalss
{
    public string userId;
    public string userToken;
    public string playerLevel;
    public string userName;
    public serializableProfileCalss()
    {
        // Both token fields need an active Facebook login.
        userId = Facebook.Unity.AccessToken.CurrentAccessToken.UserId;
        userToken = Facebook.Unity.AccessToken.CurrentAccessToken.TokenString;
        playerLevel = gameController.savPlayerStats["level"].ToString();
        userName = HomeTimeAnim.currentUName;
    }

}

[System.Serializable]
public class serializableProfileNoFbClass
{
    public string playerLevel;
    public char messageCode;
    public serializableProfileNoFbClass()
    {
        messageCode = 'L';
        playerLevel = gameController.savPlayerStats["level"].ToString();
    }
}
