/*
 * Shows progress across the deserts while the game is paused. Line sprites turn solid for
 * completed legs, and a marker is placed on the ring of the current desert. The screen shows in
 * the PAUSE state, and its buttons either resume or return to the main menu through the game
 * master.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : Interface
{
    public RectTransform[] desertRings;
    public Image[] lines;
    public Sprite dottedSprite, solidSprite;
    public RectTransform desertPoint;

    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        if (newState == GameMasterModel.GameStates.PAUSE)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    public override void HandleGameStatePause()
    {
        Show();
    }

    public void HidePause()
    {
        Hide();
        gameMasterModel.StopPause();
    }

    public void GoToMainMenu()
    {
        Hide();
        gameMasterModel.StartMainMenu();
    }

    public override void Show()
    {
        base.Show();
        SetLines();

        // Desert numbers count from 1 here: desert N puts the marker on desertRings[N-1], and
        // desert 0 hides it. desertRings therefore needs one entry per desert.
        if(gameMasterModel.GeneratManager.CurrentDesertNumber > 0)
        {
            desertPoint.gameObject.SetActive(true);
            desertPoint.SetParent(desertRings[gameMasterModel.GeneratManager.CurrentDesertNumber-1]);
            desertPoint.localPosition = Vector3.zero;
        }
        else
        {
            desertPoint.gameObject.SetActive(false);
        }

    }

    void SetLines()
    {
        for (int i = 0; i < lines.Length; i++)
        {
            if (i > gameMasterModel.GeneratManager.CurrentDesertNumber - 2)
            {
                lines[i].sprite = dottedSprite;
            }
            else
            {
                lines[i].sprite = solidSprite;
            }
        }
    }
}
