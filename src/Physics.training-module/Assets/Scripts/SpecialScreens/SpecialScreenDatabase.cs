/*
 * Asset that maps each SpecialScreenID to a screen GameObject. GetScreen returns the first
 * matching pair, and First throws InvalidOperationException when no pair has that id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "SpecialScreen Database", menuName = "Data/Special Screen DDBB", order = 1)]
public class SpecialScreenDatabase : ScriptableObject
{
    public List<ScreenIdValuePair> specialScreens = new List<ScreenIdValuePair>();

    public ScreenIdValuePair GetScreen(SpecialScreenID id)
    {
        return specialScreens.First(sc => sc.id == id);
    }
}

[System.Serializable]
public class ScreenIdValuePair
{
    public SpecialScreenID id;
    public GameObject screenGo;
}
