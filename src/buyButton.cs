/*
 * Finds the GameObject named shopManager and forwards a purchase press to its shopManager
 * component.
 */
using UnityEngine;

[System.Serializable]
public class buyButton : MonoBehaviour
{

    public virtual void purchaseItem()
    {
        shopManager sM = GameObject.Find("shopManager").GetComponent<shopManager>();
        sM.pressedPurchaseButton();
    }

    public virtual void Main()
    {

    }
}
