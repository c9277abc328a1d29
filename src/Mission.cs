/*
 * Component holding a mission's id, value and two name strings.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class Mission : MonoBehaviour
{
    public int id;
    public string name1;
    public int value;
    public string name2;

}
