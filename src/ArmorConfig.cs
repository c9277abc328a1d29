/*
 * Editor-created asset holding armor value range, option-count range and an upgrade amount.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ArmorConfig", menuName = "Data/Items/Config/Armor Config")]
public class ArmorConfig : ScriptableObject
{ 
    public float minArmor, maxArmor;
    public int minOption, maxOption;

    public int valueUpgrade;
}
