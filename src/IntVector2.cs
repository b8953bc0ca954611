/*
 * Plain serializable holder of two integer coordinates, x and z.
 */
using UnityEngine;

[System.Serializable]
public class IntVector2
{
    public int x;
    public int z;

    public IntVector2()
    {
        return;
    }
}
