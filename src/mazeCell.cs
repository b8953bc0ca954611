/*
 * Serializable wrapper holding a single GameObject reference.
 */
using UnityEngine;

[System.Serializable]
public class mazeCell
{
    public GameObject obj;

    public mazeCell()
    {
        return;
    }
}
