/*
 * Creates size Map entries, each starting at state 2 with zero stars.
 */
using System.Collections.Generic;

[System.Serializable]
public class ListMap
{
    public List<Map> listMaps;
    
    public ListMap(int size)
    {
        listMaps = new List<Map>();

        for (int i = 0; i < size; i++)
        {
            listMaps.Add(new Map(i, 2, 0));
        }

        // Fails when size is zero.
        listMaps[0].state = 1;
    }
}
