using UnityEngine;

/// <summary>
/// Scrolls the main texture offset along u, v or both; smart mode pauses it while off screen.
/// </summary>
[System.Serializable]
public class MaterialAnimation2 : MonoBehaviour
{
    // global variables
    public float scrollSpeed = 0.5f;
    public bool u;
    public bool v;
    public bool smart = true;
    Material cachedMaterial;
    float offset;

    // initialization
    public virtual new void Start()
    {
        cachedMaterial = GetComponent<Renderer>().material;
    }

    // runs every frame
    public virtual new void Update()
    {
        // animate
        bool isOn = true;

        // v uv mapping
        offset += scrollSpeed * Time.smoothDeltaTime % 1;

        // diagonal
        if (u == isOn && v == isOn)
        {
            cachedMaterial.SetTextureOffset("_MainTex", new Vector2(offset, offset));
        }
        // x
        else if (u == isOn)
        {
            cachedMaterial.SetTextureOffset("_MainTex", new Vector2(offset, 0));
        }
        // y
        else if (v == isOn)
        {
            cachedMaterial.SetTextureOffset("_MainTex", new Vector2(0, offset));
        }
    }

    // enable component when object is visible
    public virtual void OnBecameVisible()
    {
        // enabled is toggled, which stops Update calls while off screen but keeps the offset
        // reached.
        if (smart)
        {
            enabled = true;
        }
    }

    // disable component when object is out of view
    public virtual void OnBecameInvisible()
    {
        if (smart)
        {
            enabled = false;
        }
    }
}
