/*
 * Holds a position, a UI scale and a scale as inspector fields; its Start and Main have empty
 * bodies.
 */
using UnityEngine;

[System.Serializable]
public class TVOSUIMover : MonoBehaviour {

    public Vector3 position;
    public Vector2 uiScale;
    public Vector3 scale;

    public TVOSUIMover()
    {
        scale = Vector3.zero;
    }

    public virtual void Start()
    {

    }

    public virtual void Main()
    {

    }
}
