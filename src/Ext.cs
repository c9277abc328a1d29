/*
 * Adds In, which tells whether a value-type value equals any of the listed values.
 */
using System.Linq;
using UnityEngine;
public static class Ext
{
    public static bool In<T>(this T val, params T[] values) where T : struct
    {
        return values.Contains(val);
    }


}
