/*
 * Runs the title screen. On entering MAINMENU it shows the main panel, replaces the scene's main
 * camera with an instantiated background, enables Continue only when a loadable save exists, and
 * requests a store review prompt. Start, Continue and Tutorial register the teardown and the next
 * game-master call as delegates, then call FadeAndChangeState. TearDownMainMenu reverses Show by
 * destroying the background and reactivating the camera. Starting over an existing save first asks
 * for confirmation, with the other buttons disabled.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Prime31;

public class MainMenu : Interface
{
    public GameObject backgroundPrefab;
    private GameObject background, mainCamera;
    public Button continueButton;
    public Button startButton;
    public Button tutorialButton;
    public GameObject confirmNewGame;
    public GameObject mainPanel;
    public GameObject creditsPanel;
    public GameObject settingsPanel;

    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        if (newState == GameMasterModel.GameStates.MAINMENU)
        {
            this.Show();
        }
        else
        {
            this.Hide();
        }
    }

    public override void Show()
    {
        base.Show();
        startButton.interactable = true;
        // Continue is enabled here, but CheckForContinue disables it again a few lines later when
        // no usable save exists.
        continueButton.interactable = true;
        tutorialButton.interactable = true;
        this.ShowPanel(this.mainPanel);
        // The camera is found once and cached, because GameObject.Find only returns active objects
        // and the camera is deactivated right after.
        if (this.mainCamera == null)
        {
            this.mainCamera = GameObject.Find("Main Camera");
        }
        this.mainCamera.SetActive(false);
        // A new background is created on every Show; TearDownMainMenu destroys it, so the two
        // calls must stay paired.
        this.background = Instantiate(this.backgroundPrefab, Vector3.zero, Quaternion.identity);
        this.CheckForContinue();
        this.AskForReview();
        this.confirmNewGame.SetActive(false);
    }

    public void CheckForContinue()
    {
        // Both the save file and the game master's CanLoad must agree before Continue is enabled.
        if (File.Exists(Application.persistentDataPath + "/saveGame.gd") && gameMasterModel.CanLoad())
        {
            this.continueButton.interactable = true;
        }
        else
        {
            this.continueButton.interactable = false;
        }
    }

    public void ButtonStartTutorial()
    {
        SetVoidDelegate(TearDownMainMenu);
        SetBoolDelegate(gameMasterModel.StartTutorial);
        FadeAndChangeState(false, false);
    }

    public void ButtonRequestStart()
    {
        if (File.Exists(Application.persistentDataPath + "/saveGame.gd"))
        {
            this.confirmNewGame.SetActive(true);
            this.startButton.interactable = false;
            this.continueButton.interactable = false;
            this.tutorialButton.interactable = false;
        }
        else
        {
            this.ButtonStart();
        }
    }

    public void ButtonCancelStart()
    {
        this.confirmNewGame.SetActive(false);
        this.startButton.interactable = true;
        this.tutorialButton.interactable = true;
        // Continue is re-checked against the save rather than simply re-enabled.
        this.CheckForContinue();
    }

    public void ButtonStart()
    {
        // Unless PlayerPrefs holds "Tutorial" as exactly "true", a new game goes into the tutorial
        // instead.
        if (PlayerPrefs.HasKey("Tutorial") == false || PlayerPrefs.GetString("Tutorial") != "true")
        {
            SetVoidDelegate(TearDownMainMenu);
            SetBoolDelegate(gameMasterModel.StartTutorial);
            FadeAndChangeState(false, true);
        }
        else
        {
            SetVoidDelegate(TearDownMainMenu, gameMasterModel.StartGame);
            FadeAndChangeState(false);
        }
    }

    public void ButtonContinue()
    {
        SetVoidDelegate(TearDownMainMenu, gameMasterModel.ContinueGame);
        FadeAndChangeState(false);
    }

    public void ButtonCredits()
    {
        ShowPanel(creditsPanel);
    }

    public void ButtonSettings()
    {
        ShowPanel(this.settingsPanel);
    }

    public void ButtonBack()
    {
        this.ShowPanel(this.mainPanel);
        this.CheckForContinue();
    }

    private void ShowPanel(GameObject showPanel)
    {
        this.mainPanel.SetActive(false);
        this.creditsPanel.SetActive(false);
        this.settingsPanel.SetActive(false);
        // All three panels are hidden first, so exactly one stays visible whichever panel is
        // passed in.
        showPanel.SetActive(true);
    }

    private void TearDownMainMenu()
    {
        Destroy(this.background);
        this.mainCamera.SetActive(true);
    }

    private void AskForReview()
    {
        string title = "Cloud Chasers";
        string message = LocalizationManager.GetText("02_RATE_GAME");
        // These values go straight to the Android plugin's review request; the message is
        // localized, the title is not.
        int days = 3;
        int pixelSize = 96;

        EtceteraAndroid.askForReview(days, pixelSize, pixelSize, title, message, false);
    }

}
