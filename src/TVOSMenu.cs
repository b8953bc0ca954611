/*
 * Drives a three-column menu highlight from A/D keys, touch swipes and select buttons. The column
 * field, 1 to 3, is the only selection state. doLeft and doRight change it, stop at the ends, beep
 * only when it actually moves, and then call updateSelection to show exactly one of the three
 * Images. On Play, Touchpad or Space, the current column decides which message goes to
 * menuManager: 1 sends loadShop, 2 sends doAnimation and 3 sends loadOptions.
 */
using UnityEngine;
using UnityEngine.UI;

public class TVOSMenu : MonoBehaviour 
{
    /// <summary>
    /// Starts at 2, so the middle Play highlight is the first selection; doLeft and doRight keep it
    /// between 1 and 3.
    /// </summary>
    int column = 2;
    Vector2 startTouchPos;
    Vector2 endTouchPos;
    public Image shopSelection;
    public Image playSelection;
    public Image optionsSelection;
    public GameObject menuManager;
    public AudioClip beepSound;
    /// <summary>
    /// Is true between a touch's Began and Ended phases; while it is set, endTouchPos follows the
    /// latest position, so endTouch sees where the swipe finished.
    /// </summary>
    bool usingPad;

	public virtual void Start()
	{
        Destroy(this.gameObject);
        updateSelection();
	}

	public virtual void Update()
	{
        if (Input.GetKeyDown(KeyCode.A))
        {
            doLeft();
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            doRight();
        }

        if (Input.touchCount > 0)
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    usingPad = true;
                    startTouchPos = touch.position;
                    startTouch();
                }

                if (usingPad)
                {
                    endTouchPos = touch.position;
                }

                if (touch.phase == TouchPhase.Ended)
                {
                    usingPad = false;
                    endTouch();
                }
            }
        }

        if (Input.GetButtonDown("Play") || Input.GetButtonDown("Touchpad") || Input.GetKeyDown(KeyCode.Space))
        {
            if (column == 1)
            {
                // DontRequireReceiver means a menuManager without this method raises no error, and
                // nothing happens.
                this.menuManager.SendMessage("loadShop", SendMessageOptions.DontRequireReceiver);
            }
            if (column == 2)
            {
                this.menuManager.SendMessage("doAnimation", SendMessageOptions.DontRequireReceiver);
            }
            if (column == 3)
            {
                this.menuManager.SendMessage("loadOptions", SendMessageOptions.DontRequireReceiver);
            }
        }
	}

    public virtual void startTouch()
    {
    }

    public virtual void endTouch()
    {
        float Horizontal;
        float Vertical;
        // The deltas are start minus end, so a swipe to the left gives a positive deltaX, and a
        // downward swipe gives a positive deltaY because touch y grows upward.
        float deltaX = startTouchPos.x - endTouchPos.x;
        float deltaY = startTouchPos.y - endTouchPos.y;
        if (deltaX < 0)
        {
            Horizontal = deltaX * -1;
        }
        else
        {
            Horizontal = deltaX;
        }
        if (deltaY < 0)
        {
            Vertical = deltaY * -1;
        }
        else
        {
            Vertical = deltaY;
        }
        var dist = Vector2.Distance(startTouchPos, endTouchPos);
        // Swipes of 25 pixels or less are ignored. For example, start (100,100) and end (40,110)
        // give deltaX 60, deltaY -10 and a distance of about 60.8; Horizontal 60 is greater than
        // Vertical 10, so doLeft runs. A swipe with equal axes triggers nothing.
        if (dist > 25)
        {
            if (deltaX > 0 && (Horizontal > Vertical))
            {
                doLeft();
            }

            if (deltaX < 0 && (Horizontal > Vertical))
            {
                doRight();
            }

            // Vertical swipes reach doUp and doDown, which are empty in this class.
            if (deltaY > 0 && (Vertical > Horizontal))
            {
                doDown();
            }

            if (deltaY < 0 && (Vertical > Horizontal))
            {
                doUp();
            }
        }
    }

    public virtual void doLeft()
    {
        // Column 1 is the floor; at that edge there is no beep, but updateSelection still
        // refreshes the highlight.
        if (column > 1)
        {
            column--;
            doSound();
        }
        updateSelection();
    }

    public virtual void doRight()
    {
        if (column < 3)
        {
            column++;
            doSound();
        }
        updateSelection();
    }

    public virtual void doUp()
    {
    }

    public virtual void doDown()
    {
    }

    public virtual void doSound()
    {
        // Needs an AudioSource component on this same GameObject.
        GetComponent<AudioSource>().PlayOneShot(beepSound);
    }

    public virtual void updateSelection()
    {
        // Each Image is enabled only when column matches its value, so the previous highlight is
        // cleared without being tracked.
        if (column == 1)
        {
            shopSelection.enabled = true;
        }

        else
        {
            shopSelection.enabled = false;
        }

        if (column == 2)
        {
            playSelection.enabled = true;
        }

        else
        {
            playSelection.enabled = false;
        }

        if (column == 3)
        {
            optionsSelection.enabled = true;
        }

        else
        {
            optionsSelection.enabled = false;
        }
    }
}
