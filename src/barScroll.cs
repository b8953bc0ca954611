/*
 * Moves a RectTransform horizontally every frame at speed units per second and wraps it between
 * min and max, giving an endless scrolling bar. Positive speed moves it right and wraps at max;
 * negative speed moves it left and wraps at min.
 */
using UnityEngine;

[System.Serializable]
public class barScroll : MonoBehaviour
{

    public float min;
    public float max;
    public float speed;
    RectTransform rect;


    public barScroll()
    {
        min = -600.0f;
        max = 600.0f;
        speed = 100.0f;
    }

    // Use this for initialization
    public virtual void Start()
    {
        rect = this.GetComponent<RectTransform>();
    }

    // Update is called once per frame
    public virtual void Update()
    {

        if ((speed > 0))
        {
            // The wrap shifts x by the full span instead of resetting it to min, so any overshoot
            // is kept. With the defaults the span is 1200, and x = 610 becomes -590 before this
            // frame's movement is added.
            if ((rect.localPosition.x >= max))
            {
                float diff = (max - min);
                var checkRect = rect.localPosition;
                float wrappedX = (checkRect.x - diff);
                var cacheRect = rect.localPosition;
                cacheRect.x = wrappedX;
                rect.localPosition = cacheRect;
            }
            float total = (rect.localPosition.x + (speed * Time.deltaTime));
            var cache = rect.localPosition;
            cache.x = total;
            rect.localPosition = cache;
        }
        else
        {
            // This mirrors the rightward case: x = -605 becomes 595.
            if (rect.localPosition.x <= min)
            {
                float diff = (max - min);
                var checkRect = rect.localPosition;
                float wrappedX = (checkRect.x + diff);
                var cacheRect = rect.localPosition;
                cacheRect.x = wrappedX;
                rect.localPosition = cacheRect;
            }
            float total = (rect.localPosition.x + (speed * Time.deltaTime));
            var cache = rect.localPosition;
            cache.x = total;
            rect.localPosition = cache;
        }

    }

    public virtual void Main()
    {

    }
}
