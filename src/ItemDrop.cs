/*
 * Serializable pair linking an item id to its drop rate.
 */
using UnityEngine;

[System.Serializable]
public class ItemDrop
{
    public int id;
    public float dropRate;
}
