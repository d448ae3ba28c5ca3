using System;
using UnityEngine;
using UnityEngine.UI;

public class GameCenterLogin 
{
    public static GameCenterLogin Instance
    { 
      get
        {
            if (_instance == null)
            {
                _instance = new GameCenterLogin();
                return _instance;
            }
            else
            {
                return _instance;
            }

        }
    }
    
    static GameCenterLogin _instance = null;
    
    static System.Action<bool> ri;
    public void SignInToGameCenter()
    {
        if( !UnityEngine.Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                // handle success or failure
                if (success)
                {
                    Debug.Log("we are sigend in to gamecenter");
                }
                else
                {
                    Debug.Log("Sign in failed");
                  
                }
            });
           
        }
    }

    public void SignInToGameCenterExceuteMethod(System.Action method)
    {
        if( !UnityEngine.Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                // handle success or failure
                if (success)
                {
                    method();
                }
              
            });

        }
        else
        {
            method();
            Debug.Log("requesting data sync from iCloud");
        }
    }

}
