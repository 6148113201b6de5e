using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Health gauge: its Slider shows current over max health, as WaterSlider does for water.
/// </summary>
public class HealthSlider : MonoBehaviour
{
    private HealthManagerModel health;

    public void SetupListener(HealthManagerModel manager)
    {
        health = manager;
        health.HealthChanged += CalculateHealth;
        CalculateHealth();
    }

    public void TeardownListener()
    {
        if (health != null) health.HealthChanged -= CalculateHealth;
    }

    void CalculateHealth() => GetComponent<Slider>().value = (float)health.CurrentHealth / health.MaxHealth;
}
