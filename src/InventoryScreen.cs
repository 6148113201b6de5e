/*
 * Drives the inventory and health overlay. On entering the INVENTORY state it shows every panel,
 * puts the item inventory on the right and colours the fracture and sickness markers; external
 * callers can instead open only the item view or only the health view. The health and water
 * sliders are bound to the stats manager's models, and the static fracture and sickness events
 * recolour the markers; Hide unbinds all of these again. Every show path first deactivates all
 * panels and then activates only the ones it needs.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryScreen : Interface
{
    public RectTransform inventoryLeft;
    public RectTransform inventoryRight;
    public RectTransform myInventory;
    public RectTransform healthInventory;
    public GameObject[] allOtherPanels;
    public HealthSlider sliderFrancisco;
    public HealthSlider sliderAmelia;
    public HealthSlider sliderGlider;
    /// <summary>
    /// notInjuredColor is the reset state, injuredColor marks a fracture or sickness, and
    /// immuneColor takes precedence over sickness.
    /// </summary>
    public Color notInjuredColor, injuredColor, immuneColor;
    /// <summary>
    /// Index 0 is used as Francisco's marker and index 1 as Amelia's, so this array and sickImages
    /// each need at least two entries.
    /// </summary>
    public Image[] fractureImages;
    public Image[] sickImages;
    public WaterSlider waterSlider;

    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        if (newState == GameMasterModel.GameStates.INVENTORY)
        {
            ShowInventory();
            SetUpSliders();
        }
        else
        {
        }
    }

    void SetUpSliders()
    {
        sliderFrancisco.SetupListener(gameMasterModel.StatsManager.HealthFrancisco);
        sliderAmelia.SetupListener(gameMasterModel.StatsManager.HealthAmelia);
        sliderGlider.SetupListener(gameMasterModel.StatsManager.HealthGlider);
        waterSlider.SetupListener(gameMasterModel.StatsManager.WaterManager);
        // These are class-level static events rather than events on one model instance;
        // TeardownSliders removes the same two handlers.
        HealthManagerModel.FractureChangedEvent += SetInjuries;
        HealthManagerModel.SickChangedEvent += SetInjuries;
    }

    void TeardownSliders()
    {
        sliderFrancisco.TeardownListener();
        sliderAmelia.TeardownListener();
        sliderGlider.TeardownListener();
        waterSlider.TeardownListener();
        HealthManagerModel.FractureChangedEvent -= SetInjuries;
        HealthManagerModel.SickChangedEvent -= SetInjuries;
    }

    void SetInjuries()
    {
        // Every marker is reset first, so a character who has healed loses the colour set by an
        // earlier call.
        foreach (Image i in fractureImages)
        {
            i.color = notInjuredColor;
        }
        if (gameMasterModel.StatsManager.HealthFrancisco.HasFracture)
        {
            fractureImages[0].color = injuredColor;
        }
        if (gameMasterModel.StatsManager.HealthAmelia.HasFracture)
        {
            fractureImages[1].color = injuredColor;
        }

        foreach (Image i in sickImages)
        {
            i.color = notInjuredColor;
        }
        // Immunity is tested before sickness, so a character who is both immune and sick shows
        // immuneColor.
        if (gameMasterModel.StatsManager.HealthFrancisco.IsImmune)
        {
            sickImages[0].color = immuneColor;
        }
        else if (gameMasterModel.StatsManager.HealthFrancisco.IsSick)
        {
            sickImages[0].color = injuredColor;
        }
        if (gameMasterModel.StatsManager.HealthAmelia.IsImmune)
        {
            sickImages[1].color = immuneColor;
        }
        else if (gameMasterModel.StatsManager.HealthAmelia.IsSick)
        {
            sickImages[1].color = injuredColor;
        }
    }

    /// <summary>
    /// Besides hiding, this unbinds the sliders and injury events, so each show path that binds
    /// them relies on Hide to release them.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        TeardownSliders();
    }

    private void ShowInventory()
    {
        Show();
        DeactivateAllPanels();
        // Only this full path reactivates allOtherPanels; the Extern and event paths leave them
        // off after DeactivateAllPanels.
        SetPanelsVisible(true);
        ShowMainInventory(true);
        ShowHealthPanel();
    }

    void ShowHealthPanel()
    {
        healthInventory.gameObject.SetActive(true);
        SetInjuries();
    }

    void ShowMainInventory(bool isRight)
    {
        myInventory.gameObject.SetActive(true);
        if (isRight)
        {
            myInventory.SetParent(inventoryRight);
        }
        else
        {
            myInventory.SetParent(inventoryLeft);
        }
        // SetParent keeps the world position by default, so the local position is zeroed
        // afterwards to snap the inventory onto the new anchor's origin.
        myInventory.localPosition = Vector3.zero;
    }

    public void ShowMainInventoryExtern(bool isRight)
    {
        Show();
        DeactivateAllPanels();
        ShowMainInventory(isRight);
    }

    public void ShowHealthInventoryExtern(bool isCenter)
    {
        Show();
        DeactivateAllPanels();
        ShowHealthPanel();
        SetUpSliders();
    }

    void DeactivateAllPanels()
    {
        SetPanelsVisible(false);
        healthInventory.gameObject.SetActive(false);
        myInventory.gameObject.SetActive(false);
    }

    void SetPanelsVisible(bool value)
    {
        foreach (GameObject g in allOtherPanels)
        {
            g.SetActive(value);
        }
    }

    public void ShowInventoryFromEvent()
    {
        Show();
        DeactivateAllPanels();
        ShowMainInventory(false);
    }

    public void HideFromExtern()
    {
        Hide();
    }

    /// <summary>
    /// Unlike HideFromExtern, this also tells the game master to leave the inventory state.
    /// </summary>
    public void HideInventory()
    {
        Hide();
        gameMasterModel.StopInventory();
    }

    /// <summary>
    /// The screen is hidden before the game master is asked to start the pause.
    /// </summary>
    public void Pause()
    {
        Hide();
        gameMasterModel.StartPause();
    }
}
