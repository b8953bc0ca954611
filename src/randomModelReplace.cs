/*
 * At Start, picks one modelMat entry at random and applies its mesh and material to this object's
 * MeshFilter and Renderer; an empty list leaves the object unchanged.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class modelMat
{
    public Mesh model;
    public Material mat;
}

[Serializable]
public class randomModelReplace : MonoBehaviour
{
    public modelMat[] models;
    public virtual void Start()
    {
        if (models.Length == 0)
        {
            return;
        }
        // The integer Range excludes the max, so every index 0 to Length-1 can be chosen.
        int chosenOne = UnityEngine.Random.Range(0, models.Length);
        GetComponent<MeshFilter>().mesh = models[chosenOne].model;
        GetComponent<Renderer>().material = models[chosenOne].mat;
    }
}
