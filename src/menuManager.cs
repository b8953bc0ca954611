/*
 * Runs the main menu scene. The play button leads to the first-time intro, a continue-or-new-run
 * choice, or a depth picker, and each path ends in a fade that loads a scene. PlayerPrefs holds
 * the saved run, which these methods read to pick the path and clear for a new run. Update handles
 * Escape and taps and drives the final fade; at full alpha it calls startTutorial or startGame.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class menuManager : MonoBehaviour
{
    public Text readyButton;
    public CanvasScaler canvas;
    public Image fader;
    public Camera cam;
    public GameObject intro;
    public GameObject shopIcon;
    public RectTransform shopButton;
    public RectTransform crescentIcon;
    public RectTransform optionsIcon;
    public GameObject newRunButton;
    public GameObject continueButton;
    public GameObject playButton;
    public GameObject depthObj;
    public AudioClip buttonSound;
    /// <summary>
    /// Set by doFastIntro or doAnimation; while true, Update raises the fader alpha and then starts
    /// the chosen scene.
    /// </summary>
    private bool doingAnim;
    private float goTime;
    private bool mainMenu;
    private bool chooseContinue;
    private bool chooseDepth;
    /// <summary>
    /// Becomes true only in doIntro, so the next fade after the first-time intro leads to the
    /// tutorial instead of the game.
    /// </summary>
    private bool alreadyPlayed;
    private Vector2 startTouchPos;
    private Vector2 endTouchPos;
    private bool setSpecialDepth;
    public menuManager()
    {
    }

    public IEnumerator Start()
    {
        Time.timeScale = 1f;
        // Until here mainMenu is false, so playButtonPressed does nothing during the first second.
        yield return new WaitForSeconds(1f);
        readyButton.enabled = true;
        mainMenu = true;
        GameObject getBoard = GameObject.Find("AndroidLeaderboard");
        if (getBoard)
        {
            getBoard.SendMessage("submitEvent", "appLoaded", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void Update()
    {
        // Escape quits from the main menu and otherwise returns to it.
        if (mainMenu)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Application.Quit();
            }
        }
        else if (Input.GetKeyDown(KeyCode.Escape))
        {
            backToMenu();
        }

        if (mainMenu)
        {
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // mousePosition.y counts from the bottom, so a release anywhere above the lower third
            // of the screen returns to the menu; Screen.height / 3 is integer division.
            if (!(Input.mousePosition.y <= Screen.height / 3))
            {
                backToMenu();
            }
        }

        if (doingAnim)
        {
            // The factor of three makes the fade to full alpha take about a third of a second.
            goTime += Time.deltaTime*3;
            Color faderColor = fader.color;
            faderColor.a = Mathf.Lerp(0, 1f, goTime);
            fader.color = faderColor;
            if (!(goTime < 1f))
            {
                doingAnim = false;
                if (alreadyPlayed)
                {
                    startTutorial();
                }
                else
                {
                    startGame();
                }
            }
        }
    }

    public void playButtonPressed()
    {
        if (mainMenu)
        {
            mainMenu = false;
            doAnimation();
        }
    }

    public void backToMenu()
    {
        Debug.Log("back to menu called");
        mainMenu = true;
        chooseContinue = false;
        chooseDepth = false;
        newRunButton.SetActive(false);
        continueButton.SetActive(false);
        playButton.SetActive(true);
        depthObj.SetActive(false);
    }

    public void selectContinue()
    {
        // A run counts as resumable only with a nonzero saved level and no game-over flag;
        // otherwise a new run starts, through the depth picker when the saved depth is nonzero.
        if (PlayerPrefs.GetInt("currentLevel") == 0 || PlayerPrefs.GetInt("isGameOver") > 0)
        {
            Debug.Log("Depth Level: " + PlayerPrefs.GetInt("depth"));
            if (PlayerPrefs.GetInt("depth") == 0)
            {
                StartCoroutine_Auto(doFastIntro());
            }
            else
            {
                selectDepth();
            }
        }
        else
        {
            chooseContinue = true;
            newRunButton.SetActive(true);
            continueButton.SetActive(true);
            playButton.SetActive(false);
        }
    }

    public void selectDepth()
    {
        mainMenu = false;
        chooseContinue = false;
        chooseDepth = true;
        newRunButton.SetActive(false);
        continueButton.SetActive(false);
        playButton.SetActive(false);
        depthObj.SetActive(true);
    }

    /// <summary>
    /// Choice 0 starts at level 0. Any other choice copies the saved depth and sets
    /// setSpecialDepth, so startGame skips clearPrefs and loads the game with currentLevel lowered
    /// by one, turning depth 5 into 4.
    /// </summary>
    public void setDepth(int depthChoice)
    {
        playButtonSound();
        if (depthChoice == 0)
        {
            PlayerPrefs.SetInt("currentLevel", 0);
        }
        else
        {
            Debug.Log("currentLevel set to: " + PlayerPrefs.GetInt("depth"));
            PlayerPrefs.SetInt("currentLevel", PlayerPrefs.GetInt("depth"));
            setSpecialDepth = true;
        }

        StartCoroutine_Auto(doFastIntro());
    }

    public void newGameSelected()
    {
        playButtonSound();
        Debug.Log("new game selected called");
        Debug.Log("Depth Level: " + PlayerPrefs.GetInt("depth"));
        if (PlayerPrefs.GetInt("depth") == 0)
        {
            // Both branches wipe the saved run first; a nonzero depth then shows the picker
            // instead of starting at once.
            clearPrefs(string.Empty);
            StartCoroutine_Auto(doFastIntro());
        }
        else
        {
            clearPrefs(string.Empty);
            selectDepth();
        }
    }

    public void loadGameSelected()
    {
        playButtonSound();
        Debug.Log("load game selected called");
        StartCoroutine_Auto(doFastIntro());
    }

    /// <summary>
    /// firstTimePlaying 0 means the intro has never run; doIntro plays it and sets alreadyPlayed,
    /// so a later call such as doSkip goes to the fade and then the tutorial.
    /// </summary>
    public void doAnimation()
    {
        playButtonSound();
        if (PlayerPrefs.GetInt("firstTimePlaying") == 0)
        {
            doIntro();
        }
        else if (!alreadyPlayed)
        {
            selectContinue();
        }
        else
        {
            checkMusic();
            doingAnim = true;
        }
    }

    /// <summary>
    /// Resets the run keys, deletes the chest, crystal, enemy and soldier keys for indices 1 to 99,
    /// and loads the named scene unless the argument is empty.
    /// </summary>
    public void clearPrefs(string level)
    {
        Debug.Log("clear prefs called");
        PlayerPrefs.SetInt("currentLevel", 0);
        PlayerPrefs.SetInt("experience", 0);
        PlayerPrefs.SetInt("keys", 0);
        PlayerPrefs.SetInt("isGameOver", 0);
        PlayerPrefs.SetInt("currentHealth", 0);
        PlayerPrefs.SetInt("completedQuest", 0);
        PlayerPrefs.SetString("slot1Id", string.Empty);
        PlayerPrefs.SetInt("slot1Quantity", 0);
        PlayerPrefs.SetString("slot2Id", string.Empty);
        PlayerPrefs.SetInt("slot2Quantity", 0);
        PlayerPrefs.SetInt("bossNext", 0);
        PlayerPrefs.SetInt("purchaseRevives", 0);
        PlayerPrefs.SetInt("adRevives", 0);
        for (int index = 1; index < 100; index++)
        {
            PlayerPrefs.DeleteKey("chestId" + index.ToString());
            PlayerPrefs.DeleteKey("crystalId" + index.ToString());
            PlayerPrefs.DeleteKey("enemyId" + index.ToString());
            PlayerPrefs.DeleteKey("soldierId" + index.ToString());
        }

        PlayerPrefs.SetInt("lastSeed", 0);
        PlayerPrefs.SetInt("bossDead", 0);
        if (level != string.Empty)
        {
            Application.LoadLevel(level);
        }
    }

    public void startGame()
    {
        PlayerPrefs.SetInt("isGameOver", 0);
        // lastSeed 0 without a chosen depth means a fresh run that wipes the prefs and loads the
        // game. -1 loads the boss scene. Any other seed tells seedManager to restore its saved
        // seed and lowers currentLevel by one before loading.
        if (PlayerPrefs.GetInt("lastSeed") == 0 && !setSpecialDepth)
        {
            clearPrefs("game");
        }
        else if (PlayerPrefs.GetInt("lastSeed") == -1)
        {
            Debug.Log("加载存档怪物!");
            Application.LoadLevel("boss");
        }
        else
        {
            GameObject seedManager = GameObject.Find("seedManager");
            if (seedManager)
            {
                seedManager.BroadcastMessage("setSavedSeed");
            }

            Debug.Log("加载存档游戏!");
            int level = PlayerPrefs.GetInt("currentLevel") - 1;
            // Clamp keeps a saved level of 0 from becoming -1: Clamp(-1, 0, -1) returns 0, while 4
            // stays 4.
            level = Mathf.Clamp(level, 0, level);
            PlayerPrefs.SetInt("currentLevel", level);
            Application.LoadLevel("game");
        }
    }

    public void startTutorial()
    {
        clearPrefs("tutorial");
    }

    public void doSkip()
    {
        doAnimation();
    }

    /// <summary>
    /// Slides the icons away and starts the intro's fast scene, then after 2.5 seconds fades the
    /// music and starts the fader that ends in startGame or startTutorial.
    /// </summary>
    public IEnumerator doFastIntro()
    {
        StartCoroutine_Auto(moveIcons());
        intro.SendMessage("startFastScene", SendMessageOptions.DontRequireReceiver);
        yield return new WaitForSeconds(2.5f);
        checkMusic();
        doingAnim = true;
    }

    public void doIntro()
    {
        StartCoroutine_Auto(moveIcons());
        intro.BroadcastMessage("startScene", SendMessageOptions.DontRequireReceiver);
        // With the flag recorded, later sessions skip the intro and menuEye keeps its object.
        PlayerPrefs.SetInt("firstTimePlaying", 1);
        alreadyPlayed = true;
    }

    public void loadOptions()
    {
        playButtonSound();
        StartCoroutine_Auto(doOptions());
    }

    public void loadLorriTecGames()
    {
        playButtonSound();
        Application.OpenURL("http://www.moregames.example/");
    }

    public IEnumerator doOptions()
    {
        fader.gameObject.SendMessage("doFadeOut", SendMessageOptions.DontRequireReceiver);
        yield return new WaitForSeconds(1f);
        Application.LoadLevel("options");
    }

    public void loadShop()
    {
        playButtonSound();
        StartCoroutine_Auto(doShop());
    }

    public IEnumerator doShop()
    {
        fader.gameObject.SendMessage("doFadeOut", SendMessageOptions.DontRequireReceiver);
        yield return new WaitForSeconds(1f);
        PlayerPrefs.SetString("shopLoadScene", "menu");
        Application.LoadLevel("shop");
    }

    /// <summary>
    /// For about one second, each frame moves the icons and buttons a growing fraction of the
    /// remaining way toward positions far below, so the motion eases and reaches the target when
    /// transTime reaches 1.
    /// </summary>
    public IEnumerator moveIcons()
    {
        float transTime = 0;
        while (transTime < 1)
        {
            transTime += Time.deltaTime;
            Vector3 iconPos = shopIcon.transform.position;
            iconPos.y = Mathf.Lerp(iconPos.y, -9f, transTime);
            shopIcon.transform.position = iconPos;
            Vector3 shopPos = shopButton.localPosition;
            shopPos.y = Mathf.Lerp(shopPos.y, -1000f, transTime);
            shopButton.localPosition = shopPos;
            Vector3 crescentPos = crescentIcon.localPosition;
            crescentPos.y = Mathf.Lerp(crescentPos.y, -1000f, transTime);
            crescentIcon.localPosition = crescentPos;
            Vector3 optionsPos = optionsIcon.localPosition;
            optionsPos.y = Mathf.Lerp(optionsPos.y, -1000f, transTime);
            optionsIcon.localPosition = optionsPos;
            yield return typeof (WaitForEndOfFrame);
        }
    }

    public void playButtonSound()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonSound);
    }

    public void checkMusic()
    {
        GameObject musicManager = GameObject.Find("musicManager");
        if (musicManager)
        {
            musicManager.SendMessage("fadeMusic");
        }
    }

    public void androidExit()
    {
        Application.Quit();
    }
}
