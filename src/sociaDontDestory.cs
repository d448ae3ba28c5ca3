using UnityEngine;

/// <summary>
/// This is a persistent singleton. The first instance survives scene loads, and any later copy
/// destroys itself in Awake.
/// </summary>
public class sociaDontDestory : MonoBehaviour
{
  #region Unity LifeCycle
  private static sociaDontDestory instance = null;
  public static sociaDontDestory Instance
  {
    get
    {

      return instance;
    }
  }

  void Awake()
  {
    // Persist it across levels
    DontDestroyOnLoad(gameObject);

    // To ensure only one copy of this object exists, check if another one has been created and self-destruct
    if (instance != null && instance != this)
    {

      // DontDestroyOnLoad has already run, but destroying the duplicate keeps the first instance
      // as the only one.
      Destroy(gameObject);
      return;
    }

    //set up instance
    instance = this;
  }
}
#endregion
