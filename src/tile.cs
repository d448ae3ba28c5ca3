using UnityEngine;

//a tile constructor to match a tile bag

public class Tile
{
  public GameObject tileObj;
  public string type;

  /// <summary>
  /// The tile's object and type string are stored as given, without any checks.
  /// </summary>
  public Tile(GameObject obj, string t)
  {
    tileObj = obj;
    type = t;
  }
}
