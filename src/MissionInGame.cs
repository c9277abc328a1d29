/*
 * Serializable id and value pair for a mission during play.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class MissionInGame
{
    public int id = 0;
    public int value = 0;

}
