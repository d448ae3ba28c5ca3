using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the talent tree screen. Each power's icon array is indexed by level, and the saved level
/// for a power is the highest unlocked index, so index level+1 is the next purchasable icon.
/// </summary>
public class skillTreeScript : MonoBehaviour
{
  public GameObject activateTalent;
  public GameObject _gamecontroller;

  public void showSkillTreeIcons()
  {

    shardCount.GetComponent<Text>().text = gameController.savPowerShard["current"].ToString() + "/" + gameController.savPowerShard["required"].ToString();
    setupSkillTree(_longswap, "longswap");
    setupSkillTree(_extraintellect, "extraintellect");
    setupSkillTree(_advantage, "advantage");
    setupSkillTree(_switch, "switch");
    setupSkillTree(_unravel, "unravel");
    setupSkillTree(_extratile, "extratile");
    setupSkillTree(_freemove, "powerfree");
    setupSkillTree(_powerswap, "powerswap");
    setupSkillTree(_morecoins, "morecoins");
    setupSkillTree(_exchangepower, "powerexchange");


  }

  //for each skilltree icon set up the skill tree
  private void setupSkillTree(GameObject[] icnArr, string pwrname)
  {
    // A saved level of 0 falls to the else branch, which only ever shows index 1, so index 0 is
    // never shown for a locked power.
    if (gameController.savSkilltree[pwrname] > 0)
    {
      // The loop runs to level inclusive, so every icon array must hold at least level+1 entries
      // or this throws.
      for (int j = 0; j < (gameController.savSkilltree[pwrname]) + 1; j++)
      {
        // make the skilltree icon visiable
        icnArr[j].SetActive(true);

        // make visiable icon's color white
        icnArr[j].GetComponent<Image>().color = new Color(Color.white.r, Color.white.g, Color.white.b, 1f);

        //try to stop animation has not played in visiable icons so far
        try
        {
          // The try covers icons without an Animator, where GetComponent returns null and
          // SetInteger would throw; those icons simply keep no animation state.
          Animator childAnimator = icnArr[j].GetComponent<Animator>(); childAnimator.SetInteger("active", 0);
        }
        catch
        {

        }

      }
      //check if the next icon exists within the icon level array
      if (gameController.savSkilltree[pwrname] + 1 < icnArr.Length)
      {
        //set the next skill tree's icon visiable
        icnArr[gameController.savSkilltree[pwrname] + 1].SetActive(true);
        Color clr2 = icnArr[gameController.savSkilltree[pwrname] + 1].GetComponent<Image>().color;
        //transparent out it
        icnArr[gameController.savSkilltree[pwrname] + 1].GetComponent<Image>().color = new Color(clr2.r, clr2.g, clr2.b, 0.5f);
      }

      // The length check keeps a fully levelled power from indexing past the end of its array when
      // enough shards are saved.
      if (gameController.savPowerShard["current"] >= gameController.savPowerShard["required"] && gameController.savSkilltree[pwrname] + 1 < icnArr.Length)
      {
        //animate the next icon

        Animator childAnimator = icnArr[gameController.savSkilltree[pwrname] + 1].GetComponent<Animator>();
        childAnimator.SetInteger("active", 1);
      }

    }
    else
    {
      // With no levels unlocked, index 1 is the first level to buy.
      icnArr[1].SetActive(true);

      if (gameController.savPowerShard["current"] >= gameController.savPowerShard["required"])
      {
        //animate the next icon

        Animator childAnimator = icnArr[1].GetComponent<Animator>();
        childAnimator.SetInteger("active", 1);
      }
      else
      {
        // The 0.7 alpha dims the unaffordable first level, unlike the 0.5 used for later next
        // levels.
        icnArr[1].GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.7f);
        Animator childAnimator = icnArr[1].GetComponent<Animator>(); childAnimator.SetInteger("active", 0);
      }


    }
    return;
  }

  /// <summary>
  /// Order matters here: shards are deducted with the old cost before the cost rises by one. For
  /// example, with current 5 and required 3, this leaves current 2, adds 3 to reserve and sets
  /// required to 4.
  /// </summary>
  public void onActivateTalentClick()
  {
    //make the button inactive
    activateTalent.GetComponent<Button>().enabled = false;
    FtueScript.Instance.AnimSkillTreeFtue();
    activateTalent.GetComponentInChildren<Text>().text = "Activated";

    // This local hides the gameController class name, so the savPowerShard reads here go through
    // the instance, not the static type.
    gameController gameController = _gamecontroller.GetComponent<gameController>();

    //deduct the required power shards
    gameController.savPowerShard["current"] = gameController.savPowerShard["current"] - gameController.savPowerShard["required"];
    // Unlike showSkillTreeIcons, this writes only the current count; the full "current/required"
    // text comes back at the end of this method.
    shardCount.GetComponent<Text>().text = gameController.savPowerShard["current"].ToString();
    gameController.savPowerShard["reserve"] = gameController.savPowerShard["reserve"] + gameController.savPowerShard["required"];
    gameController.savPowerShard["required"]++;


    //check if the activated icon's tag is morecoins or advantage, it is special skill
    if (lastClickedIcon.tag == "morecoins" || lastClickedIcon.tag == "advantage")
    {
      //special skill not given with power bag
    }
    else if (lastClickedIcon.tag != "morecoins" || lastClickedIcon.tag != "advantage")
    {
      //plus 1 on power  bag charges
      gameController.savPowerBagCharges[lastClickedIcon.tag] = gameController.savPowerBagCharges[lastClickedIcon.tag] + 1;
    }

    //save the skill tree
    gameController.savSkilltree[lastClickedIcon.tag] = gameController.savSkilltree[lastClickedIcon.tag] + 1;

    // set up power bar icons
    gameController.setUpPowerBar();

    //refresh the gui as per current data
    showSkillTreeIcons();
  }
  public GameObject[] _longswap;
  public GameObject[] _extraintellect;
  public GameObject[] _advantage;
  public GameObject[] _switch;
  public GameObject[] _unravel;
  public GameObject[] _extratile;
  public GameObject[] _freemove;
  public GameObject[] _powerswap;
  public GameObject[] _morecoins;
  public GameObject[] _exchangepower;
  private Button lastClickedIcon = null;
  public GameObject iconZoom;
  private Vector3 lastZoomPos;
  public GameObject shardCount;
  public GameObject zoomIconText;

  /// <summary>
  /// The activate button is shown only when enough shards are saved and the tapped icon is the next
  /// level of its power. Each lookup indexes at savSkilltree[tag]+1, and only on an array that long,
  /// so a maxed power shows no button.
  /// </summary>
  public void onIconClick(Button icon)
  {
    activateTalent.SetActive(false);
    activateTalent.GetComponent<Button>().enabled = true;
    activateTalent.GetComponentInChildren<Text>(true).text = "Activate";
    int next = gameController.savSkilltree[icon.tag] + 1;
    //if the current avail powershard more than required powershard, display ATB
    if (gameController.savPowerShard["current"] >= gameController.savPowerShard["required"])
    {
      FtueScript.Instance.AnimSkillTreeFtue();
      //check which one clicked
      if (next < _longswap.Length && icon.name == _longswap[next].name)
      {
        activateTalent.SetActive(true);
      }
      else if (next < _extraintellect.Length && icon.name == _extraintellect[next].name)
      {
        activateTalent.SetActive(true);
      }
      else if (next < _advantage.Length && icon.name == _advantage[next].name)
      {
        activateTalent.SetActive(true);
      }
      else if (next < _switch.Length && icon.name == _switch[next].name)
      {
        activateTalent.SetActive(true);
      }
      else if (next < _unravel.Length && icon.name == _unravel[next].name)
      {
        activateTalent.SetActive(true);
      }
      else if (next < _extratile.Length && icon.name == _extratile[next].name)
      {
        activateTalent.SetActive(true);
      }
      else if (next < _freemove.Length && icon.name == _freemove[next].name)
      {
        activateTalent.SetActive(true);
      }
      else if (next < _powerswap.Length && icon.name == _powerswap[next].name)
      {
        activateTalent.SetActive(true);
      }
      else if (next < _morecoins.Length && icon.name == _morecoins[next].name)
      {
        activateTalent.SetActive(true);
      }
      else if (next < _exchangepower.Length && icon.name == _exchangepower[next].name)
      {
        activateTalent.SetActive(true);
      }
    }

    // The resting place is read only while the panel is hidden, as a tween in progress has moved it.
    if (!iconZoom.activeSelf)
    {
      lastZoomPos = iconZoom.transform.position;
    }

    //make zoom icon UI element visiable
    iconZoom.SetActive(true);

    //set the zoom icon text to the icon text
    zoomIconText.GetComponent<Text>().text = icon.GetComponentInChildren<Text>(true).text;

    //get the icon's position
    Vector3 start = icon.transform.position;
    lastClickedIcon = icon;

    //get the zoom icon's target position
    // lastZoomPos is kept so the close animation can put the zoom panel back at its resting place
    // after the closing tween moves it.
    Vector3 target = lastZoomPos;

    //get icon's scale
    Vector3 scaleStart = icon.transform.localScale;

    //the zoom icon's scale
    Vector3 scaleTarget = new Vector3(2f, 2f, 1f);

    //set the zoom icon image pic
    iconZoom.GetComponent<Image>().sprite = icon.GetComponent<Image>().sprite;

    //start animating the icon zooming
    StartCoroutine(MoveZoomIconToPosition(icon, start, target, scaleStart, scaleTarget, 0));
  }

  /// <summary>
  /// The button stays disabled during the closing tween and is enabled again by the coroutine,
  /// which blocks double taps.
  /// </summary>
  public void onIconZoomClose(Button zoomclose)
  {
    //set button's enabled false
    zoomclose.enabled = false;
    // Hidden first, so no activation can be tapped while the panel closes and lastClickedIcon is null.
    activateTalent.SetActive(false);

    //get the icon's position
    Vector3 start = lastClickedIcon.transform.position;
    Vector3 target = iconZoom.transform.position;

    //get icon's scale
    Vector3 scaleStart = lastClickedIcon.transform.localScale;

    //the zoom icon's scale
    Vector3 scaleTarget = new Vector3(2f, 2f, 1f);

    StartCoroutine(MoveZoomIconToPosition(zoomclose, target, start, scaleTarget, scaleStart, 1));
    lastClickedIcon = null;

  }

  /// <summary>
  /// It tweens position and scale together over about 0.5 seconds. Only when active is greater than
  /// 0, as on close, does it reset the position, hide the panel and enable the button again.
  /// </summary>
  IEnumerator MoveZoomIconToPosition(Button zoomclose, Vector3 iconPos, Vector3 zoomPos, Vector3 iconScale, Vector3 targetScale, int active)
  {
    float t = 0f;
    while (t < 1f)
    {
      // t can go past 1 on the last frame, so Lerp clamps the last step to the end values.
      t += Time.deltaTime / 0.5f; // Sweeps from 0 to 1 in 0.5 seconds

      //move and scale the zoom icon
      iconZoom.transform.position = Vector3.Lerp(iconPos, zoomPos, t);
      iconZoom.transform.localScale = Vector3.Lerp(iconScale, targetScale, t);

      yield return null;
    }

    if (active > 0)
    {
      iconZoom.transform.position = lastZoomPos;
      iconZoom.SetActive(false);

      zoomclose.enabled = true;
    }
  }
}
