/*
 * Drives a vertical options list of six rows from W/S keys, vertical swipes and select buttons.
 * row, from 1 to 6, is the shared state. doUp and doDown change it, stop at the ends, beep when it
 * moves and call updateSelection. updateSelection tints the matching textUI entry with
 * selectColor, and tints backButton when row is 6. On Play, Touchpad or Space, the current row
 * goes to optionsManager as the argument of tvosSelect, and the manager decides the action.
 */
using UnityEngine;
using UnityEngine.UI;

public class TVOSOptions : MonoBehaviour 
{
    /// <summary>
    /// Row n tints textUI[n - 1] when that index exists; row 6 also tints backButton.
    /// </summary>
    int row=1;
    Vector2 startTouchPos;
    Vector2 endTouchPos;
    public Text[] textUI;
    public Image backButton;
    public Color selectColor = Color.red;
    public GameObject optionsManager;
    public AudioClip beepSound;
    /// <summary>
    /// Marks a touch in progress, so endTouchPos tracks its position until the Ended phase.
    /// </summary>
    bool usingPad;

	public virtual void Start()
	{
        Destroy(this.gameObject);
	}

	public virtual void Update()
	{
        if (Input.GetKeyDown(KeyCode.W))
        {
            doUp();
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            doDown();
        }

        if (Input.touchCount > 0)
        {
            foreach (Touch touches in Input.touches)
            {
                if (touches.phase == TouchPhase.Began)
                {
                    usingPad = true;
                    startTouchPos = touches.position;
                    startTouch();
                }

                if (usingPad)
                {
                    endTouchPos = touches.position;
                }

                if (touches.phase == TouchPhase.Ended)
                {
                    usingPad = false;
                    endTouch();
                }
            }
        }

        if (Input.GetButtonDown("Play") || Input.GetButtonDown("Touchpad") || Input.GetKeyDown(KeyCode.Space))
        {
            // The row travels as the message argument; with DontRequireReceiver, a missing
            // tvosSelect handler is skipped without error.
            this.optionsManager.SendMessage("tvosSelect", row, SendMessageOptions.DontRequireReceiver);
        }
	}

    public virtual void startTouch()
    {
    }

    public virtual void endTouch()
    {
        float Horizontal;
        float Vertical;
        float deltaX = startTouchPos.x - endTouchPos.x;
        // Start minus end means an upward swipe gives a negative deltaY and calls doUp, which
        // moves toward row 1.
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
        // For example, start (200,100) and end (205,300) give deltaY -200 and a distance of about
        // 200; Vertical 200 is greater than Horizontal 5, so doUp moves the row up by one.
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

    /// <summary>
    /// Horizontal swipes end here and have no effect on this list.
    /// </summary>
    public virtual void doLeft()
    {
    }

    public virtual void doRight()
    {
    }

    public virtual void doUp()
    {
        // Row 1 is the top; at the edge no sound plays, but the highlight is redrawn.
        if (row > 1)
        {
            row--;
            doSound();
        }
        updateSelection();
    }

    public virtual void doDown()
    {
        // 6 is the upper bound, and it is the row that selects backButton.
        if (row < 6)
        {
            row++;
            doSound();
        }
        updateSelection();
    }

    public virtual void doSound()
    {
        GetComponent<AudioSource>().PlayOneShot(beepSound);
    }

    public virtual void updateSelection()
    {
        // The reset comes first, so backButton stays tinted only while row is 6.
        backButton.color = Color.white;

        // Every entry is recoloured on each call, so the old highlight turns white without being
        // remembered.
        for (int i = 0; i < textUI.Length; i++)
        {
            if (i + 1 == row)
            {
                textUI[i].color = selectColor;
            }
            else
            {
                textUI[i].color = Color.white;
            }
        }

        if (row == 6)
        {
            backButton.color = selectColor;
        }
    }
}
