/*
 * Steps through the tutorial panels. On the first TUTORIAL state it shows panel 0 and subscribes
 * to tutorial events, each of which advances to the next panel. While active it also stays visible
 * in the glider and inventory states. Going to the main menu or reaching the tutorial's end
 * unsubscribes and resets; the end also passes stopping the tutorial to FadeAndChangeState. A
 * slider and label show the water gathered.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TutorialScreen : Interface
{
    public GameObject[] tutorialScreens;
    private int currentScreen = 0;
    /// <summary>
    /// isStarted guards the one-time setup and subscriptions; isActive lets the screen stay up in
    /// the glider and inventory states.
    /// </summary>
    private bool isActive = false, isStarted = false;
    public Slider gatherWaterSlider;
    public Text gatherWaterText;

    public override void OnEnable()
    {
        base.OnEnable();
        
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Also covers a destroy while the tutorial still runs.
        CityTrigger.OnEndTutorial -= EndTutorial;
        TutorialObject.TutorialEvent -= ShowNextPanel;
        TutorialController.OnTutorialEvent -= ShowNextPanel;
        TutorialController.OnWaterGathered -= OnWaterGathered;
    }

    void EndTutorial()
    {
        Deactivate();
        SetVoidDelegate(gameMasterModel.StopTutorial);
        FadeAndChangeState(false);
    }

    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        if (newState == GameMasterModel.GameStates.TUTORIAL)
        {
            if (!isStarted)
            {
                // The index is reset so a restarted tutorial begins at the first panel.
                currentScreen = 0;
                ShowNextPanel();
                CityTrigger.OnEndTutorial += EndTutorial;
                TutorialObject.TutorialEvent += ShowNextPanel;
                TutorialController.OnTutorialEvent += ShowNextPanel;
                TutorialController.OnWaterGathered += OnWaterGathered;
                isStarted = true;
            }
            isActive = true;
            Show();
        }
        else if (isActive && newState == GameMasterModel.GameStates.GLIDER || isActive && newState == GameMasterModel.GameStates.INVENTORY)
        {
            Show();
        }
        else
        {
            // Only MAINMENU resets; any other state just hides, keeping the panel index and
            // subscriptions for a return.
            if (newState == GameMasterModel.GameStates.MAINMENU)
            {
                Deactivate();
            }
            Hide();
        }
    }

    void Deactivate()
    {
        isStarted = false;
        isActive = false;
        CityTrigger.OnEndTutorial -= EndTutorial;
        TutorialObject.TutorialEvent -= ShowNextPanel;
        TutorialController.OnTutorialEvent -= ShowNextPanel;
        TutorialController.OnWaterGathered -= OnWaterGathered;
    }

    private void ShowNextPanel()
    {
        foreach (GameObject g in tutorialScreens)
        {
            g.SetActive(false);
        }
        tutorialScreens[currentScreen].SetActive(true);

        // The index stops at the last panel, so further events keep showing that panel.
        if(currentScreen < tutorialScreens.Length -1)
        {
            currentScreen++;
        }
    }

    void OnWaterGathered(object sender, FloatEventArgs args)
    {
        // The slider gets a tenth of the value, while the label rounds first and then divides by
        // 10, e.g. 37.6 becomes 38 and then 3.8.
        gatherWaterSlider.value = .1f * args.MyFloat;
        float valueInLiters = Mathf.RoundToInt(args.MyFloat) / 10f;
        gatherWaterText.text = valueInLiters.ToString() + LocalizationManager.GetText("S_LITERS").ToUpper();
    }
}
