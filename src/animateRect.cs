/*
 * Slides a RectTransform vertically, snapping it to the start y on Start and then easing it toward
 * the end y each frame.
 */
using UnityEngine;

[System.Serializable]
public class animateRect : MonoBehaviour
{

    public float speed;
    public float start;
    public float end;

    float goTime;

    RectTransform rect;

    public animateRect()
    {
        speed = 1.0f;
    }

    // Use this for initialization
    public virtual void Start()
    {
        rect = this.GetComponent<RectTransform>();
        var cache = rect.localPosition;
        cache.y = start;
        rect.localPosition = cache;
    }

    // Update is called once per frame
    public virtual void Update()
    {
        goTime += Time.deltaTime;
        // Lerp clamps goTime at 1, so the element reaches end exactly after one second. Before
        // that, each frame covers a growing fraction of the remaining gap: with y at 0, end at 100
        // and goTime 0.5, y becomes 50.
        float gotoY = Mathf.Lerp(rect.localPosition.y, end, goTime);
        var cache = rect.localPosition;
        cache.y = gotoY;
        rect.localPosition = cache;
    }

    public virtual void Main()
    {

    }
}
