/*
 * Displays a water model's level. The slider's width grows with maximum capacity, its fill is
 * current over maximum, and the label shows litres. SetupListener binds a model and refreshes at
 * once; CalculateWater then reruns on each water change until TeardownListener unbinds it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WaterSlider : MonoBehaviour 
{
    private Slider slider;
    private RectTransform rectTransform;
    private WaterManagerModel _waterManager;
    public Text myText;

    public void Awake()
    {
        slider = GetComponent<Slider>();
        rectTransform = GetComponent<RectTransform>();
    }

    public void SetupListener(WaterManagerModel manager)
    {
        _waterManager = manager;
        _waterManager.OnWaterChanged += CalculateWater;
        CalculateWater();
    }

    public void TeardownListener()
    {
        if (_waterManager != null)
        {
            _waterManager.OnWaterChanged -= CalculateWater;
        }
    }

    public void CalculateWater()
    {
        // The width is 2 px per unit of MaxWater plus 118, so MaxWater 50 gives 218.
        float oneFill = _waterManager.MaxWater * 2 + 118;
        rectTransform.sizeDelta = new Vector2(oneFill, rectTransform.sizeDelta.y);
        // The fill is the current/max ratio, e.g. 30 of 50 gives 0.6.
        slider.value = 1 / (_waterManager.MaxWater) * _waterManager.CurrentWater;
        // Water is rounded to whole units and divided by 10 for litres, e.g. 27.4 becomes 27 and
        // then 2.7.
        float valueInLiters = Mathf.RoundToInt(_waterManager.CurrentWater) / 10f;
        myText.text = valueInLiters.ToString() + LocalizationManager.GetText("S_LITERS").ToUpper();
    }
}
