using UnityEngine;

/// <summary>
/// The directional light's colour and intensity for the biome of the given type.
/// </summary>
[System.Serializable]
public class dirColor
{
	public int type;
	public Color color;
	public float intensity;
}
