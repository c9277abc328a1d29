/*
 * Asset holding the sword damage range, the option-count range and an upgrade amount.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SwordConfig", menuName = "Data/Items/Config/Sword Config")]
public class SwordConfig : ScriptableObject
{
    public int minDmg, maxDmg;
    public int minOption, maxOption;
    public int valueUpgrade;
}
