using System;
using UnityEngine;

/// <summary>
/// Tutorial water goal in the map: while the tutorial glides it passes on the water gathered this
/// round (tenths of a litre) and raises OnTutorialEvent once when 10 are gathered.
/// </summary>
public class TutorialController : MonoBehaviour
{
    public static event System.Action OnTutorialEvent;
    public static event EventHandler<FloatEventArgs> OnWaterGathered;
    private GameMasterModel gameMasterModel;
    private WaterManagerModel water;
    private float startWater;
    private bool goalReached;

    void OnEnable()
    {
        gameMasterModel = GetScripts.GetGameMasterModel();
        water = gameMasterModel.StatsManager.WaterManager;
        startWater = water.CurrentWater;
        water.OnWaterChanged += WaterChanged;
    }

    void OnDisable()
    {
        water.OnWaterChanged -= WaterChanged;
    }

    void WaterChanged()
    {
        if (!gameMasterModel.IsTutorial || gameMasterModel.State != GameMasterModel.GameStates.GLIDER) { return; }
        float gathered = water.CurrentWater - startWater;
        OnWaterGathered?.Invoke(this, new FloatEventArgs(gathered));
        if (!goalReached && gathered >= 10f)
        {
            goalReached = true;
            OnTutorialEvent?.Invoke();
        }
    }
}
