/*
 * Groups a UI slot's rect transform and icon with an internal active flag.
 */
using UnityEngine;  
using UnityEngine.UI; 

[System.Serializable]
public class  slot 
{
    public RectTransform slotRect;
    public Image  slotIcon;

    internal bool active = false;
}
