/*
 * Moves a selector between two choices on a revive prompt and reports the choice to reviveManager.
 * column, 1 or 2, changes through A/D keys or horizontal swipes via doLeft and doRight. These stop
 * at the ends, beep on a change and call updateSelection, which slides this object's RectTransform
 * to x = -470 or x = 470. Play, Touchpad or Space runs chooseSelect, which sends buyRevive for
 * column 1 or cancelRevive for column 2. Vertical swipes do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TVOSRevive : MonoBehaviour 
{
    /// <summary>
    /// Starts on column 1, the buy choice.
    /// </summary>
    int column = 1;
    Vector2 startTouchPos;
    Vector2 endTouchPos;
    public GameObject reviveManager;
    public AudioClip beepSound;
    /// <summary>
    /// Set on Began and cleared on Ended; while it is set, endTouchPos follows the finger.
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
            chooseSelect();
        }
	}

    public virtual void startTouch()
    {
    }

    public virtual void endTouch()
    {
        float distX;
        float distY;
        // Only horizontal movement acts here; distY is used only to reject swipes that are mostly
        // vertical.
        float deltaX = startTouchPos.x - endTouchPos.x;
        float deltaY = startTouchPos.y - endTouchPos.y;
        if (deltaX < 0)
        {
            distX = deltaX * -1;
        }
        else
        {
            distX = deltaX;
        }
        if (deltaY < 0)
        {
            distY = deltaY * -1;
        }
        else
        {
            distY = deltaY;
        }
        var dist = Vector2.Distance(startTouchPos, endTouchPos);
        // For example, start (300,200) and end (450,180) give deltaX -150 and a distance of about
        // 151.3; distX 150 is greater than distY 20, so doRight selects column 2.
        if (dist > 25)
        {
            if (deltaX > 0 && (distX > distY))
            {
                doLeft();
            }

            if (deltaX < 0 && (distX > distY))
            {
                doRight();
            }
        }
    }

    public virtual void doLeft()
    {
        if (column > 1)
        {
            column--;
            doSound();
        }
        updateSelection();
    }

    public virtual void doRight()
    {
        // 2 is the upper bound because there are only two choices.
        if (column < 2)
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
        GetComponent<AudioSource>().PlayOneShot(beepSound);
    }

    public virtual void updateSelection()
    {
        if (column == 1)
        {
            // Only x changes, and the y and z of the local position are kept; this needs a
            // RectTransform on this object.
            var pos = GetComponent<RectTransform>().localPosition;
            pos.x = -470;
            GetComponent<RectTransform>().localPosition = pos;
        }

        if (column == 2)
        {
            var pos = GetComponent<RectTransform>().localPosition;
            pos.x = 470;
            GetComponent<RectTransform>().localPosition = pos;
        }
    }

    public virtual void chooseSelect()
    {
        // A column other than 1 or 2 sends nothing; both messages tolerate a missing receiver.
        if (column == 1)
        {
            this.reviveManager.SendMessage("buyRevive", SendMessageOptions.DontRequireReceiver);
        }
        if (column == 2)
        {
            this.reviveManager.SendMessage("cancelRevive", SendMessageOptions.DontRequireReceiver);
        }
    }
}
