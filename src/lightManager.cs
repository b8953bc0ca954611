/*
 * Sets the main light, camera background, fog and an optional directional light from per-biome
 * tables chosen by an integer type index. updateLight records the type so that refreshLight can
 * restore these settings after setTorchLight overrides them, and endHammerTime can reapply them
 * after Update's rainbow cycle through hammerColors. While the torch is on, updateLight still
 * records the type and updates weather and the directional light, but leaves the main light,
 * camera and fog alone.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class lightManager : MonoBehaviour
{
    public biomeColor[] biomeColors;
    public dirColor[] directionalColors;
    public Color[] hammerColors;
    public Light dirLight;
    public Camera cam;

    private float speed = 16f;
    private int curColor = 0;
    private float goTime;
    private bool usingRainbow = false;
    private int lastType;
    private bool usingTorch;

    public virtual void Update()
    {
        if (usingRainbow)
        {
            goTime +=  Time.deltaTime * speed;
            // Each frame lerps from the current colour with a growing t, and Lerp clamps t, so at
            // 16 per second each colour is reached in about 1/16 s (roughly 4 frames at 60 fps)
            // before the next one starts.
            GetComponent<Light>().color = Vector4.Lerp(GetComponent<Light>().color, hammerColors[curColor], goTime);
            if(goTime >= 1.0)
            {
                goTime = 0;
                curColor++;
                if(curColor >= hammerColors.Length)
                {
                    curColor = 0;
                }
            }
        }
    }

    public virtual void updateLight(int type)
    {
        Debug.Log("updated type: " + type);
        // type must be a valid index into biomeColors; this method only turns weather objects on.
        if(biomeColors[type].weatherObject)
        {
            biomeColors[type].weatherObject.SetActive(true);
        }
        lastType = type;
        if (!usingTorch)
        {
            GetComponent<Light>().color = biomeColors[type].color;
            GetComponent<Light>().intensity = biomeColors[type].intensity;
            if(cam)
            {
                cam.backgroundColor = biomeColors[type].cameraColor;
            }
            RenderSettings.fogColor = biomeColors[type].fogColor;
        }
        if (dirLight)
        {
            bool found = false;
            // The loop does not break, so if several entries share a type, the last one wins; with
            // no match the directional light is switched off.
            for (int i = 0; i < directionalColors.Length; i++)
            {
                if (directionalColors[i].type == type)
                {
                    dirLight.color = directionalColors[i].color;
                    dirLight.intensity = directionalColors[i].intensity;
                    found = true;
                }
            }
            if (!found)
            {
                dirLight.enabled = false;
            }
            else
            {
                dirLight.enabled = true;
            }
        }
    }

    public virtual void setTorchLight()
    {
        usingTorch = true;
        // Range, intensity and orange colour replace the biome values until refreshLight clears
        // usingTorch.
        GetComponent<Light>().range = 16f;
        GetComponent<Light>().intensity = 5f;
        GetComponent<Light>().color = new Vector4(1f, 0.5f, 0f, 1f);
    }

    public virtual void refreshLight()
    {
        usingTorch = false;
        GetComponent<Light>().color = biomeColors[lastType].color;
        GetComponent<Light>().intensity = biomeColors[lastType].intensity;
        if(cam)
        {
            cam.backgroundColor = biomeColors[lastType].cameraColor;
        }
        RenderSettings.fogColor = biomeColors[lastType].fogColor;
    }

    public virtual void startHammerTime()
    {
        usingRainbow = true;
        curColor = 0;
        goTime = 0;
    }

    public virtual void endHammerTime()
    {
        usingRainbow = false;
        curColor = 0;
        goTime = 0;
        // Reapplying the last type restores the biome colour that the rainbow cycle overwrote.
        updateLight(lastType);
    }
}
