/*
 * Serializable item record holding one main stat per item kind plus eight indexed option slots
 * that stack and grow on upgrade.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BaseItem
{
    public int typeItem; //sword = 1, armor = 2, ring = 3, pendant = 4
    public int level;
    public int star;

    public bool isSelect;

    //sword
    public float damage;

    //armor
    public float armor;

    //ring
    public float perRateCrit;

    //pendant
    public float perIncHealth;

    public float valueUpgrade;

    public List<Option> options = new List<Option>();

    /// <summary>
    /// Slots 0 to 7 are pre-filled with zero values so AddOption can index by option.index
    /// directly; an index of 8 or more throws.
    /// </summary>
    public BaseItem()
    {
        for (int i = 0; i < 8; i++)
        {
            options.Add(new Option(i, 0, 0));
        }
    }

    /// <summary>
    /// Both branches sum the incoming value into the slot, and the slot's upgrade step is
    /// overwritten; e.g. slot value 5 plus incoming 3 gives 8.
    /// </summary>
    public void AddOption(Option option)
    {
        if (options[option.index].value == 0)
        {
            options[option.index].value = option.value;
        }
        else
        {
            options[option.index].value += option.value;
        }
        options[option.index].valueUpgrade = option.valueUpgrade;
    }

    /// <summary>
    /// Only slots with a nonzero value grow; e.g. value 8 with step 2 becomes 10, while empty slots
    /// stay 0.
    /// </summary>
    public void UpgradeOption()
    {
        for (int i = 0; i < options.Count; i++)
        {
            if (options[i].value != 0)
            {
                options[i].Upgrade();
            }
        }
    }
}
