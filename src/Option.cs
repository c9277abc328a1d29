/*
 * One numbered stat slot holding a current value and a step that Upgrade adds once per call.
 */
using UnityEngine;

[System.Serializable]
public class Option
{
    public int index;
    public float value;
    public float valueUpgrade;
    
    /// <summary>
    /// Integer arguments widen to the float fields.
    /// </summary>
    public Option(int index, int value, int valueUpgrade)
    {
        this.index = index;
        this.value = value;
        this.valueUpgrade = valueUpgrade;
    }

    public void Upgrade()
    {
        value += valueUpgrade;
    }
}
