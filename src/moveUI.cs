/*
 * Shifts a UI element horizontally to suit the screen's aspect ratio by scaling its original local
 * x against a 16:9 reference and strength. Awake records the starting position and applies it
 * once; FixedUpdate applies it again whenever the screen size changes.
 */
using System;
using UnityEngine;

[Serializable]
public class moveUI : MonoBehaviour
{
    public float strength;
    private RectTransform rect;
    private Vector2 lastSize;
    private Vector2 origPos;
    public moveUI()
    {
        strength = 1f;
    }

    public void Awake()
    {
        rect = GetComponent<RectTransform>();
        origPos = rect.localPosition;
        moveByRatio();
    }

    public void FixedUpdate()
    {
        if (new Vector2(Screen.width, Screen.height) != lastSize)
        {
            moveByRatio();
        }
    }

    public void moveByRatio()
    {
        float scaledWidth = Screen.width*9f;
        float scaledHeight = Screen.height*16f;
        // Equals 1 on a 16:9 screen. On a 4:3 screen, 3*16/(4*9) = 1.33, so x is pulled in to
        // 0.75 times strength.
        float ratio = scaledHeight/scaledWidth;
        // On exactly 16:9, strength is set to 1 and stays at 1 for any later resize.
        if (ratio == 1f)
        {
            strength = 1;
        }

        Vector3 position = rect.localPosition;
        position.x = origPos.x/ratio*strength;
        rect.localPosition = position;
        lastSize = new Vector2(Screen.width, Screen.height);
    }
}
