/*
 * Fades the attached Light each frame by lowering its intensity by speed units per second.
 */
using UnityEngine;

[System.Serializable]
public class animateLight : MonoBehaviour
{
    // global variables
    public float speed;

    public animateLight()
    {
        // At the default of 2, a light of intensity 1 reaches 0 after half a second.
        speed = 2.0f;
    }

    // initialization
    public virtual new void Start()
    {
        return;
    }
    
    // runs every frame
    public virtual new void Update()
    {
        // animated light
        GetComponent<Light>().intensity = GetComponent<Light>().intensity - (Time.deltaTime * speed);
    }
}
