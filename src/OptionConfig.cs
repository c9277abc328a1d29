/*
 * Asset listing option settings, each entry with a name, an integer value range and an upgrade
 * step.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "OptionConfig", menuName = "Data/Items/Config/Option Config")]
public class OptionConfig : ScriptableObject
{ 
    public List<OptionConfigAsset> optionConfigs;
}

[System.Serializable]
public class OptionConfigAsset
{
    public string name;
    public int minValue, maxValue;
    public int valueUpgrade;
}
