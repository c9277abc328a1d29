/*
 * Four serializable inventories, one per item kind, each wrap a BaseItem list with an append
 * method and a lookup for the selected entry. A lookup scans in order and returns the first item
 * flagged isSelect. If none is flagged, it returns a new BaseItem with zero stats and eight empty
 * options instead of null, and that fallback is not added to the list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ListSword
{
    public List<BaseItem> listSwords;

    /// <summary>
    /// The list is created here so Add works on a new instance.
    /// </summary>
    public ListSword()
    {
        listSwords = new List<BaseItem>();
    }

    /// <summary>
    /// Appends without checking duplicates or the selection flag, so several items can be flagged;
    /// the lookup then returns the earliest one.
    /// </summary>
    public void AddSword(BaseItem sword)
    {
        listSwords.Add(sword);
    }

    public BaseItem GetSelectedSword()
    {
        for (int i = 0; i < listSwords.Count; i++)
        {
            if (listSwords[i].isSelect)
            {
                return listSwords[i];
            }
        }

        return new BaseItem();
    }
}


[System.Serializable]
public class ListArmor
{
    public List<BaseItem> listArmors;

    public ListArmor()
    {
        listArmors = new List<BaseItem>();
    }

    /// <summary>
    /// Appends like the sword list, with the same lack of checks.
    /// </summary>
    public void AddArmor(BaseItem armor)
    {
        listArmors.Add(armor);
    }

    /// <summary>
    /// Uses the same first-selected scan and non-null fallback as the sword list.
    /// </summary>
    public BaseItem GetSelectedArmor()
    {
        for (int i = 0; i < listArmors.Count; i++)
        {
            if (listArmors[i].isSelect)
            {
                return listArmors[i];
            }
        }

        return new BaseItem();
    }
}

[System.Serializable]
public class ListPendant
{
    public List<BaseItem> listPendants;

    public ListPendant()
    {
        listPendants = new List<BaseItem>();
    }

    public void AddPendant(BaseItem pendant)
    {
        listPendants.Add(pendant);
    }

    /// <summary>
    /// Uses the same first-selected scan and fallback, applied to pendants.
    /// </summary>
    public BaseItem GetSelectedPendant()
    {
        for (int i = 0; i < listPendants.Count; i++)
        {
            if (listPendants[i].isSelect)
            {
                return listPendants[i];
            }
        }

        return new BaseItem();
    }
}

[System.Serializable]
public class ListRing
{
    public List<BaseItem> listRings;

    public ListRing()
    {
        listRings = new List<BaseItem>();
    }

    public void AddRing(BaseItem ring)
    {
        listRings.Add(ring);
    }

    /// <summary>
    /// Uses the same first-selected scan and fallback, applied to rings.
    /// </summary>
    public BaseItem GetSelectedRing()
    {
        for (int i = 0; i < listRings.Count; i++)
        {
            if (listRings[i].isSelect)
            {
                return listRings[i];
            }
        }

        return new BaseItem();
    }
}
