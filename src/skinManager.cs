/*
 * When the usingEpicWeapons preference equals 1, Start swaps this object's mesh and material for
 * those of skins[0], so skins must then hold at least one entry.
 */
using UnityEngine;

[System.Serializable]
public class skin
{
    public string name;
    public Mesh mesh;
    public Material material;
}

public class skinManager : MonoBehaviour 
{
    public skin[] skins;

    public virtual void Start()
    {
        var epicWeapons = PlayerPrefs.GetInt("usingEpicWeapons");
        if (epicWeapons == 1)
        {
            GetComponent<MeshFilter>().mesh = skins[0].mesh;
            GetComponent<Renderer>().material = skins[0].material;
        }
    }
}
