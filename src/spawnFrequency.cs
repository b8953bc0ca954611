/*
 * Serializable record of a startLevel with min and max integers.
 */
using UnityEngine;

[System.Serializable]
public class spawnFrequency
{
    public int startLevel;
    public int min;
    public int max;

    public spawnFrequency()
    {
        return;
    }
}
