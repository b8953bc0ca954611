/*
 * Drives keyboard, touch-swipe and button navigation over a three-row shop screen. Row 1 is a
 * strip of eight columns: a left arrow, six item slots and a right arrow. Row 2 is the buy button
 * and row 3 is play. Input handlers change row and column, then updateSelection repaints the
 * colours, moves the selector and tells shopManager which item is highlighted. selectTap turns the
 * current cell into a message to shopManager, while arrowStatus and scrollStatus take outside
 * state that limits where the cursor may go. Every message is sent with SendMessage and needs no
 * receiver.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class TVOSShop : MonoBehaviour
{

    public Image leftArrow;
    public Image rightArrow;
    public Image shopSelector;
    public RectTransform selectorRect;
    public Text playText;
    public Text buyText;
    public Image buyOutline;

    public Color selectColor;

    public GameObject shopManager;

    public AudioClip beepSound;


    Vector2 startTouchPos;
    Vector2 endTouchPos;
    /// <summary>
    /// Current cell: row runs 1 to 3 and column 1 to 8. Column only matters on row 1, and when a
    /// purchase index is built from it.
    /// </summary>
    int row;
    int column;
    bool usingPad;
    /// <summary>
    /// When false, column 1 (the left arrow) cannot stay selected; updateSelection pushes the
    /// cursor to column 2.
    /// </summary>
    bool canLeftArrow;
    /// <summary>
    /// Set by scrollStatus when the strip is scrolled to its end; it limits row 1 to columns 1 to
    /// 3.
    /// </summary>
    bool atEnd;

    /// <summary>
    /// Unity deserializes inspector values after construction, so the public selectColor here is
    /// only a default. Row 1, column 2 starts the cursor on the first item slot.
    /// </summary>
    public TVOSShop()
    {
        selectColor = Color.red;
        row = 1;
        column = 2;
        canLeftArrow = true;
    }

    public virtual IEnumerator Start()
    {
        Destroy(shopSelector);
        Destroy(this.gameObject);
        yield return new WaitForSeconds(0.1f);
        this.updateSelection(0);
    }

    public virtual void Update()
    {

        if (Input.GetKeyDown(KeyCode.A))
        {
            this.doLeft();
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            this.doRight();
        }

        if (Input.GetKeyDown(KeyCode.W))
        {
            this.doUp();
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            this.doDown();
        }

        // For each touch, the start position is recorded when it begins, the end position follows
        // it while it is down, and the swipe is judged when it ends.
        if (Input.touchCount > 0)
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    usingPad = true;
                    startTouchPos = touch.position;
                    this.startTouch();
                }

                if (usingPad == true)
                {
                    endTouchPos = touch.position;
                }

                if (touch.phase == TouchPhase.Ended)
                {
                    usingPad = false;
                    this.endTouch();
                }
            }
        }

        // Play and Touchpad are virtual buttons that must be defined in the Input Manager; Space
        // is the keyboard equivalent.
        if ((Input.GetButtonDown("Play") || Input.GetButtonDown("Touchpad")) || Input.GetKeyDown(KeyCode.Space))
        {
            //Fire Button Pressed;
            this.selectTap();
        }

    }

    public virtual void startTouch()
    {

    }

    public virtual void endTouch()
    {

        // Deltas are start minus end, so a positive deltaX means the finger moved left and a
        // positive deltaY means it moved down.
        float deltaX = startTouchPos.x - endTouchPos.x;
        float deltaY = startTouchPos.y - endTouchPos.y;

        float absX;
        float absY;

        float distanceSwiped = Vector2.Distance(startTouchPos, endTouchPos);

        if (!(deltaX >= 0))
        {
            absX = deltaX * -1;
        }
        else
        {
            absX = deltaX;
        }
        if (!(deltaY >= 0))
        {
            absY = deltaY * -1;
        }
        else
        {
            absY = deltaY;
        }
        // Swipes of 25 pixels or less are ignored. The larger axis wins, and equal axes do
        // nothing. Example: start (100,100) and end (40,110) give deltaX 60, deltaY -10 and a
        // distance of about 60.8, so only doLeft runs.
        if (!(distanceSwiped <= 25))
        {
            if ((!(deltaX <= 0) && (!(absX <= absY))))
            {
                //left
                this.doLeft();
            }

            if ((!(deltaX >= 0) && (!(absX <= absY))))
            {
                //right
                this.doRight();
            }

            // deltaY is positive here, so deltaY <= absX is the same test as the absY <= absX used
            // for up.
            if ((!(deltaY <= 0) && (!(deltaY <= absX))))
            {
                //down
                this.doDown();
            }

            if ((!(deltaY >= 0) && (!(absY <= absX))))
            {
                //up
                this.doUp();
            }
        }

    }

    public virtual void doLeft()
    {
        // Left and right only move the cursor on row 1, but the selection is refreshed in every
        // case.
        if (row == 1 && column > 1)
        {
            column--;
            this.doSound();
        }
        this.updateSelection(0);
    }

    public virtual void doRight()
    {
        if (row == 1)
        {
            // At the end of the scroll the strip offers only the left arrow and two slots, so
            // column stops at 3 instead of 8.
            if (!atEnd)
            {
                if (column < 8)
                {
                    column++;
                    this.doSound();
                }
            }
            else
            {
                if (column < 3)
                {
                    column++;
                    this.doSound();
                }
            }
        }
        this.updateSelection(0);
    }

    public virtual void doUp()
    {
        if (row > 1)
        {
            row--;
            // When coming back to row 1 after the strip has scrolled to its end, a column past 3
            // is pulled back to 3.
            if (atEnd && column > 3)
            {
                column = 3;
            }
            this.doSound();
        }
        // dir tells updateSelection which way to skip the buy row when it is hidden.
        this.updateSelection(-1);
    }

    public virtual void doDown()
    {
        if (row < 3)
        {
            row++;
            this.doSound();
        }
        this.updateSelection(1);
    }

    public virtual void doSound()
    {
        this.GetComponent<AudioSource>().PlayOneShot(beepSound);
    }

    /// <summary>
    /// Resets every element to its unselected colour, then paints the current cell.
    /// </summary>
    public virtual void updateSelection(int dir)
    {
        leftArrow.color = Color.white;
        rightArrow.color = Color.white;
        playText.color = Color.white;
        buyText.color = Color.yellow;
        buyOutline.color = Color.yellow;
        shopSelector.enabled = false;

        // The row 2 check comes first so that a skipped buy row lands on row 3 or row 1 in this
        // same call. Example: moving down from row 1 with buyText disabled gives row 2, then row
        // 3, and play is highlighted. With dir 0 the row stays at 2.
        if (row == 2)
        {
            if (!buyText.enabled)
            {
                row = row + dir;
            }
            else
            {
                buyText.color = selectColor;
                buyOutline.color = selectColor;
            }
        }

        if (row == 3)
        {
            playText.color = selectColor;
        }

        if (row == 1)
        {
            // With the left arrow unavailable, the cursor slides to the first item slot.
            if (!canLeftArrow && column == 1)
            {
                column = 2;
            }

            if (column == 1)
            {
                leftArrow.color = selectColor;
            }
            // Columns 2 to 7 place the selector at x = -500, -300, -100, 100, 300 and 500, 200
            // apart; only x changes.
            if (column == 2)
            {
                shopSelector.enabled = true;
                var cacheX = selectorRect.localPosition;
                cacheX.x = -500;
                selectorRect.localPosition = cacheX;
            }
            if (column == 3)
            {
                shopSelector.enabled = true;
                var cacheX = selectorRect.localPosition;
                cacheX.x = -300;
                selectorRect.localPosition = cacheX;
            }
            if (column == 4)
            {
                shopSelector.enabled = true;
                var cacheX = selectorRect.localPosition;
                cacheX.x = -100;
                selectorRect.localPosition = cacheX;
            }
            if (column == 5)
            {
                shopSelector.enabled = true;
                var cacheX = selectorRect.localPosition;
                cacheX.x = 100;
                selectorRect.localPosition = cacheX;
            }
            if (column == 6)
            {
                shopSelector.enabled = true;
                var cacheX = selectorRect.localPosition;
                cacheX.x = 300;
                selectorRect.localPosition = cacheX;
            }
            if (column == 7)
            {
                shopSelector.enabled = true;
                var cacheX = selectorRect.localPosition;
                cacheX.x = 500;
                selectorRect.localPosition = cacheX;
            }

            if (column == 8)
            {
                rightArrow.color = selectColor;
            }

            // Item slots are reported to shopManager as zero-based indexes 0 to 5, which is column
            // minus 2.
            if ((column > 1) && column < 8)
            {
                this.shopManager.SendMessage("clickedItem", column - 2, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public virtual void selectTap()
    {
        if (row == 1)
        {
            if (column == 1)
            {
                this.shopManager.SendMessage("scrollLeft", SendMessageOptions.DontRequireReceiver);
            }

            if (column == 8)
            {
                this.shopManager.SendMessage("scrollRight", SendMessageOptions.DontRequireReceiver);
            }
        }

        // The buy press sends the same column-minus-2 index, then returns focus to the item row.
        if (row == 2)
        {
            this.shopManager.SendMessage("clickedPurchase", column - 2, SendMessageOptions.DontRequireReceiver);
            row = 1;
            this.updateSelection(0);
        }

        if (row == 3)
        {
            this.shopManager.SendMessage("sceneLevelLoad", SendMessageOptions.DontRequireReceiver);
        }
    }

    public virtual void arrowStatus(bool status)
    {
        canLeftArrow = status;
        Debug.Log(("Arrow status updated: " + status));
    }

    /// <summary>
    /// A scroll position of 8 marks the end of the strip. A cursor past column 3 on row 1 is
    /// clamped at once, though updateSelection is not called here.
    /// </summary>
    public virtual void scrollStatus(int scrollPos)
    {
        if (scrollPos == 8)
        {
            atEnd = true;
            if (row == 1 && column > 3)
            {
                column = 3;
            }
        }
        else
        {
            atEnd = false;
        }
    }

    public virtual void Main()
    {

    }

}
