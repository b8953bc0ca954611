/*
 * Caps the frame rate at 60, logs the system language, then immediately loads the menu scene.
 */
using System;
using UnityEngine;

[Serializable]
public class loaderManager : MonoBehaviour
{
    public loaderManager()
    {
    }

    public void Start()
    {
        Application.targetFrameRate = 60;
        Debug.Log("System Language: " + Application.systemLanguage);
        loadGame();
    }

    public void loadGame()
    {
        Application.LoadLevel("menu");
    }
}
