using UnityEngine;

/// <summary>
/// One biome's lighting for lightManager: its weather object, light colour and intensity, camera
/// background and fog colour.
/// </summary>
[System.Serializable]
public class biomeColor
{
	public GameObject weatherObject;
	public Color color;
	public float intensity;
	public Color cameraColor;
	public Color fogColor;
}
