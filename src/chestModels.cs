/*
 * Serializable set of meshes and materials for a chest's bottom and top.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class chestModels
{
    public Mesh chestBottomModel;
    public Mesh chestTopModel;
    public Material chestBottomMaterial;
    public Material chestTopMaterial;
}
