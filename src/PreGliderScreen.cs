/*
 * Shows the screen before the glider game. On PRE_GLIDER it saves the game, shows the backdrop for
 * the current desert type with sky box and characters, and hides the cancel button during the
 * tutorial. Start plays the characters' start animations, waits half a second, then registers the
 * game master's start call and the backdrop switch as delegates for FadeAndChangeState. Cancel
 * registers the stop call the same way.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PreGliderScreen : Interface
{
    public GameObject gliderCancelButton;
    public GameObject[] pregliderScreens;
    public GameObject characters, skyBox;
    public Animator ameliaAnimator, franciscoAnimator;
    public GameObject buttons;

    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        if (newState == GameMasterModel.GameStates.PRE_GLIDER)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    public override void Show()
    {
        base.Show();
        buttons.SetActive(true);
        // The game is saved every time this screen is shown.
        gameMasterModel.SaveGame(true);
        gliderCancelButton.SetActive(!gameMasterModel.IsTutorial);
        SwitchPreglider(true);
    }

    void HideAllPregliders()
    {
        skyBox.SetActive(false);
        characters.SetActive(false);
        foreach (GameObject g in pregliderScreens)
        {
            g.SetActive(false);
        }
    }

    public void CancelGliderButton()
    {
        // SwitchPreglider is wrapped as the bool delegate; the bool it receives decides whether
        // the backdrop is shown or everything is left hidden.
        SetBoolDelegate((bool mustFade)=>SwitchPreglider(mustFade));
        SetVoidDelegate(gameMasterModel.StopGliderGame);
        FadeAndChangeState(true, false);
    }

    void SwitchPreglider(bool showPreglider)
    {
        HideAllPregliders();
        if (showPreglider)
        {
            gameMasterModel.HideMapsCinematics();
            // CurrentDesertType cast to int is used as the index, so pregliderScreens must be
            // ordered to match that enum's values.
            pregliderScreens[(int) gameMasterModel.GeneratManager.CurrentDesertType].SetActive(true);
        }
        skyBox.SetActive(showPreglider);
        characters.SetActive(showPreglider);
    }

    // Called from Button
    public void StartGliderButton()
    {
        StartCoroutine(StartGliderCoroutine());
    }

    IEnumerator StartGliderCoroutine()
    {
        ameliaAnimator.SetBool("StartGliderGame", true);
        franciscoAnimator.SetBool("GliderGameStart", true);
        // Hiding the buttons during the half-second wait keeps start or cancel from being pressed
        // mid-animation.
        buttons.SetActive(false);
        yield return new WaitForSeconds(.5f);
        SetVoidDelegate(gameMasterModel.StartGliderGame);
        SetBoolDelegate((bool mustFade)=>SwitchPreglider(mustFade));
        FadeAndChangeState(false, false);
    }
}
