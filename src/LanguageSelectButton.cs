/*
 * Represents one entry in the language list. It stores its language, shows that language's name in
 * upper case and, when clicked, passes the language back to the settings UI that set it up.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageSelectButton : MonoBehaviour
{
    LanguageSettingUI languageSettingUI;
    [System.NonSerialized]
    public LanguageContainer myLanguage;
    public Text myText;

    public void Setup(LanguageSettingUI parentUI, LanguageContainer lc)
    {
        languageSettingUI = parentUI;
        myLanguage = lc;
        myText.text = lc.name.ToUpper();
    }

    public void ButtonChoseLanguage()
    {
        languageSettingUI.OnNewLanguageSelected(myLanguage);
    }
}
