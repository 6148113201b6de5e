/*
 * Builds a dropdown with one button per available language and keeps track of the pending choice.
 * Picking a language other than the current one enables the change button. Confirming first shows
 * a warning when a loadable save exists, because applying a language deletes the save. OnEnable
 * must run before any button is used, since it fetches the game master that the change step calls.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;

public class LanguageSettingUI : MonoBehaviour
{
    public GameObject languageButtonPrefab;
    List<GameObject> languageButtons = new List<GameObject>();
    public Button changeLanguageButton;
    public Text currentLanguage;
    public Transform buttonContainer;
    public GameObject dropdownPanel;
    /// <summary>
    /// Holds the language to apply on confirm; it is reset to the current language on each enable.
    /// </summary>
    private LanguageContainer desiredLanguage;
    public GameObject changeWarning;
    private IGameMasterModel gmm;

    public void OnEnable()
    {
        currentLanguage.text = JsonGetter.GetCurrentLC().name.ToUpper();
        changeLanguageButton.interactable = false;
        desiredLanguage = JsonGetter.GetCurrentLC();
        SetupButtons();
        gmm = GetScripts.GetGameMasterModel();
        changeWarning.SetActive(false);
        dropdownPanel.SetActive(false);
    }

    private void SetupButtons()
    {
        // The loop runs backwards so that RemoveAt does not shift entries still to be visited; the
        // buttons from the last enable are destroyed before new ones are built.
        for (int i = languageButtons.Count - 1; i >= 0; i--)
        {
            Destroy(languageButtons[i]);
            languageButtons.RemoveAt(i);
        }
        foreach (LanguageContainer lc in JsonGetter.CurrentLanguageContainer)
        {
            GameObject b = Instantiate(languageButtonPrefab, Vector3.zero, Quaternion.identity);
            b.transform.SetParent(buttonContainer);
            // SetParent keeps the world transform by default, which can leave a non-unit local
            // scale under a scaled canvas, so the scale is reset here.
            b.GetComponent<RectTransform>().localScale = Vector3.one;
            languageButtons.Add(b);
            b.GetComponent<LanguageSelectButton>().Setup(this, lc);
        }
        Debug.LogWarning("Instantiated Buttons. " + JsonGetter.CurrentLanguageContainer.Count + " Languages in game, " + languageButtons.Count + " buttons created.");
    }

    public void OnNewLanguageSelected(LanguageContainer lc)
    {
        // Picking the current language disables the change button but leaves desiredLanguage
        // unchanged.
        if (lc != JsonGetter.GetCurrentLC())
        {
            changeLanguageButton.interactable = true;
            desiredLanguage = lc;
        }
        else
        {
            changeLanguageButton.interactable = false;
        }
        // The label shows the picked language before it is applied; the toggle then closes the
        // open dropdown.
        currentLanguage.text = lc.name.ToUpper();
        ButtonToggleDropdown();
    }

    public void ButtonToggleDropdown()
    {
        Debug.LogWarning("DROPDOWN BUTTON PRESSED");
        dropdownPanel.SetActive(!dropdownPanel.activeSelf);
    }

    public void ButtonStartChangeLanguage()
    {
        if (File.Exists(Application.persistentDataPath + "/saveGame.gd") && gmm.CanLoad())
        {
            changeWarning.SetActive(true);
        }
        else
        {
            ButtonChangeLanguage();
        }
    }

    public void ButtonChangeLanguage()
    {
        JsonGetter.SetLocalization(desiredLanguage.key);
        changeLanguageButton.interactable = false;
        changeWarning.SetActive(false);
        // The save is deleted on every language change, including when no save file exists.
        gmm.DeleteSave();
    }

    public void ButtonCancel()
    {
        changeWarning.SetActive(false);
    }
}
