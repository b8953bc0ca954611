/*
 * Same language lookup as the sprite version, but it sets Text content and uppercases it when
 * allCaps is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class localizedText
{
	public string language;
	public string text;

	public localizedText()
	{
		return;
	}
}

[System.Serializable]
public class localizeText : MonoBehaviour
{
	public localizedText[] languageText;
	public bool allCaps;

	public virtual new void Start()
	{
		string language = Application.systemLanguage.ToString();

		for (int i = 0; i < languageText.Length; i++)
		{
			// The last matching entry wins; with no match the Text stays as authored.
			if (languageText[i].language == language)
			{
				string temp = languageText[i].text;
				if (allCaps)
				{
					temp = temp.ToUpper();
				}
				GetComponent<Text>().text = temp;
			}
		}
	}
}
