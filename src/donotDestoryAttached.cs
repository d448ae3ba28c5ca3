using UnityEngine;
using Facebook.Unity;
using UnityEngine.Networking;
using Firebase.Messaging;
using Firebase.Analytics;

public class donotDestoryAttached : MonoBehaviour
{
    private static donotDestoryAttached instance = null;

    public static donotDestoryAttached Instance
    {
        get { return instance; }
    }

    //************* Don't destroy important Objs ***********
    private void Awake()
    { //find: "one" object and store in list.
        // Marked persistent before the check, so a duplicate also survives the load until Destroy
        // removes it.
        DontDestroyOnLoad(this.gameObject);
        if (instance != null && instance != this)
        { //if there is another object(imposter) that need more attached to object, destroy might be the cloned.
            Destroy(this.gameObject);
            return; //just not to waste time going through entire awake.
        }
        // The first instance stays as the singleton.
        instance = this;
    }
}
