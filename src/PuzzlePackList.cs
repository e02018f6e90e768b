/*
 * Serializable pack listings: separate name lists for clue, standard and daily packs, plus
 * PackItem entries that flag clue packs and bundle groupers.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PackItem
{
    public string packName;
    public bool isCluePack;
    public bool isBundleGrouper;
    public string bundleID;
}

[System.Serializable]
public class PackList
{
    public List<string> cluePacks;
    public List<string> standardPacks;
    public List<string> dailyPacks;
    public List<PackItem> packs;

    public PackList()
    {
        cluePacks = new List<string>();
        standardPacks = new List<string>(); 
        dailyPacks = new List<string>(); 
        packs = new List<PackItem>(); 
    }

    /// <summary>
    /// Searches only packs, comparing packName exactly; the three name lists are not checked.
    /// </summary>
    public bool contains(string packName)
    {
        for (int i = 0; i < packs.Count; i++)
        {
            if (packs[i].packName == packName)
                return true;
        }

        return false;
    }
}
