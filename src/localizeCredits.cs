/*
 * Replaces the attached Text with a fixed credits string chosen by system language, covering
 * French, German, Spanish and Italian only. Any other language keeps the Text as authored.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class localizeCredits : MonoBehaviour
{
    public virtual new void Start()
    {
        // The enum name is compared, so the checks must use the SystemLanguage spellings.
        string language = Application.systemLanguage.ToString();

        // French and Italian are given the same string.
        if(language == "French")
        {
            GetComponent<Text>().text = "- 破解 -\n青石\n\n- 翻译 -\n晨风\n\n- 测试 -\n小溪\n\n- 吉祥物 -\n星河姬\n\n星河汉化组荣誉出品";
        }

        if(language == "German")
        {
            GetComponent<Text>().text = "- Game Design -\nJordan Ellis\nCasey Brook\n\n- Künstler -\nRobin Hale\nJordan Ellis\nTaylor Quinn\n\n- Code -\nCasey Brook\n\n- Musik -\nMorgan Reed\n\nSpecial Thanks!\nOur Testers and Families";
        }

        if(language == "Spanish")
        {
            GetComponent<Text>().text = "- Deseño de Juego -\nJordan Ellis\nCasey Brook\n\n- Artistas -\nRobin Hale\nJordan Ellis\nTaylor Quinn\n\n- Código -\nCasey Brook\n\n- Música -\nMorgan Reed\n\nSpecial Thanks!\nOur Testers and Families";
        }

        if (language == "Italian")
        {
            GetComponent<Text>().text = "- 破解 -\n青石\n\n- 翻译 -\n晨风\n\n- 测试 -\n小溪\n\n- 吉祥物 -\n星河姬\n\n星河汉化组荣誉出品";
        }
    }
}
