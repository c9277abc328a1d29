/*
 * Asset holding the pendant health-bonus range, the option-count range and an upgrade amount.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PendantConfig", menuName = "Data/Items/Config/Pendant Config")]
public class PendantConfig : ScriptableObject
{
    public float minPerIncHealth, maxPerIncHealth;
    public int minOption, maxOption; 
    public int valueUpgrade;
}
