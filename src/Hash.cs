/*
 * Both methods XOR with the same constant, so each undoes the other.
 */
using UnityEngine;

public static class Hash
{
    public static int En(int value)
    {
        return value ^ 2702;
    }

    public static int De(int value)
    {
        return value ^ 2702;
    }
}
