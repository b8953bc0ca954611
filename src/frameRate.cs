/*
 * Shows the frame rate in a Text component, refreshing about every 0.1 seconds from the last
 * frame's deltaTime; a deltaTime of 0.02 shows 50.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class frameRate : MonoBehaviour
{
    private float counter;
    public frameRate()
    {
        counter = 0.1f;
    }

    public void Update()
    {
        counter -= Time.deltaTime;
        if (!(counter >= 0))
        {
            GetComponent<Text>().text = (1f / Time.deltaTime).ToString("0");
            counter = 0.1f;
        }
    }
}
