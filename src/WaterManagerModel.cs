/// <summary>
/// The water stock in tenths of a litre, kept in 0..MaxWater.
/// </summary>
public class WaterManagerModel
{
    public event System.Action OnWaterChanged;
    public float MaxWater { get; } = 50f;
    public float CurrentWater { get; private set; }

    public void ChangeCurrentWater(float amount)
    {
        CurrentWater = System.Math.Clamp(CurrentWater + amount, 0f, MaxWater);
        OnWaterChanged?.Invoke();
    }
}
