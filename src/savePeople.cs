/*
 * A rescuable person that shows one randomly chosen model and remembers across sessions whether it
 * was saved, using an id from mazeManager. Start picks the model, finds the player and calls
 * setupSoldierId, which hides every model if the stored value for that id is 2. callEvent performs
 * a single save: it stores the id, updates counters, grants 30 experience, marks the map square,
 * checks an achievement and reports a quest task. Once saved, Update removes the object when the
 * player's yaw matches its own.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class people
{
    public GameObject obj;
    public Animator anim;
}

[Serializable]
public class savePeople : MonoBehaviour
{
    public GameObject helpText;
    public people[] peopleModels;
    public GameObject xpPopup;
    public AudioClip saveSound;
    private bool saved;
    private GameObject target;
    private GameObject activeObj;
    private Animator activeAnim;
    private int soldierNum;

    public virtual void Start()
    {
        // With an empty array the loop does nothing and activeAnim stays null, which callEvent
        // later needs.
        int chosenOne = UnityEngine.Random.Range(0, peopleModels.Length);
        for (int i = 0; i < peopleModels.Length; i++)
        {
            if (i == chosenOne)
            {
                peopleModels[i].obj.SetActive(true);
                activeObj = peopleModels[i].obj;
                activeAnim = peopleModels[i].anim;
            }
            else
            {
                peopleModels[i].obj.SetActive(false);
            }
        }
        target = GameObject.Find("Player");
        setupSoldierId();
    }

    public virtual void setupSoldierId()
    {
        GameObject getManager = GameObject.Find("mazeManager");
        if (getManager)
        {
            soldierNum = getManager.GetComponent<mazeManager>().getSoldierId();
        }
        else
        {
            // Without a mazeManager, soldierNum stays 0, so callEvent writes the key soldierId0.
            return;
        }
        // The value 2 is the one callEvent writes, so a person already saved in an earlier session
        // starts hidden and saved.
        if (PlayerPrefs.GetInt("soldierId" + soldierNum) == 2)
        {
            for (int i = 0; i < peopleModels.Length; i++)
            {
                peopleModels[i].obj.SetActive(false);
            }
            saved = true;
        }
    }

    public virtual void Update()
    {
        if (saved)
        {
            // Yaws are compared in whole degrees, for example 90.4 and 90.9 both floor to 90, so
            // the object is destroyed only when the player faces the same heading.
            if (Mathf.FloorToInt(target.transform.eulerAngles.y) == Mathf.FloorToInt(transform.eulerAngles.y))
            {
                Destroy(gameObject);
            }
        }
    }

    public virtual void callEvent()
    {
        if (!saved)
        {
            if (helpText)
            {
                helpText.SetActive(false);
            }
            // The save is persisted before the effects, so a later load treats this person as
            // saved.
            PlayerPrefs.SetInt("soldierId" + soldierNum, 2);
            GetComponent<AudioSource>().PlayOneShot(saveSound);
            transform.parent.transform.BroadcastMessage("activateMapSquare", Color.magenta,SendMessageOptions.DontRequireReceiver);
            // familySaved is a running total kept in PlayerPrefs across sessions.
            PlayerPrefs.SetInt("familySaved", PlayerPrefs.GetInt("familySaved") + 1);
            saved = true;
            activeAnim.SetBool("saved", true);
            GameObject uiGetter = GameObject.Find("uiManager");
            uiGetter.SendMessage("addExperience", 30,SendMessageOptions.DontRequireReceiver);
            GameObject spawnObj = (GameObject)Instantiate(xpPopup, transform.position + new Vector3(0, 1, 0), Quaternion.Euler(0, 0, 0));
            spawnObj.SendMessage("getAmount", 30);
            //submit android achievement if necessary
            int ach = PlayerPrefs.GetInt("achSoldiersSaved");
            ach++;
            PlayerPrefs.SetInt("achSoldiersSaved", ach);
            // Once the count reaches 5, the achievement is submitted again on every later save.
            if (ach >= 5)
            {
                GameObject getBoard = GameObject.Find("AndroidLeaderboard");
                getBoard.SendMessage("submitAchievement", "5soldiers");
            }
            doQuest();
        }
    }

    public virtual void doQuest()
    {
        GameObject getManager = GameObject.Find("questManager");
        if (getManager)
        {
            getManager.BroadcastMessage("checkQuestTask", "soldier");
        }
    }
}
