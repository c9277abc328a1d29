/*
 * Asset holding the ring crit-rate range, the option-count range and an upgrade amount.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RingConfig", menuName = "Data/Items/Config/Ring Config")]
public class RingConfig : ScriptableObject
{ 
    public float minPerRateCrit, maxPerRateCrit;
    public int minOption, maxOption;
    public int valueUpgrade;
}
