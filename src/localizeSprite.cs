/*
 * Picks the attached Image's sprite from an inspector list of language and sprite pairs, matched
 * against the SystemLanguage enum name.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class localizedSprite
{
    public string language;
    public Sprite sprite;

    public localizedSprite()
    {
        return;
    }
}

[System.Serializable]
public class localizeSprite : MonoBehaviour
{
    public localizedSprite[] languageSprite;

    public virtual new void Start()
    {
        string language = Application.systemLanguage.ToString();

        for (int i = 0; i < languageSprite.Length; i++)
        {
            // The loop does not break, so with duplicate entries the last match wins; with no
            // match the sprite is unchanged.
            if (languageSprite[i].language == language)
            {
                GetComponent<Image>().sprite = languageSprite[i].sprite;
            }
        }
    }
}
