/// <summary>
/// One health gauge (kept in 0..max) with its fracture and sickness flags.
/// </summary>
public class HealthManagerModel
{
    /// <summary>
    /// These events are static, so every instance shares them: a listener hears fracture and
    /// sickness changes from all three gauges and is not told which gauge changed.
    /// </summary>
    public static event System.Action FractureChangedEvent, SickChangedEvent;
    public event System.Action HealthChanged;
    private bool hasFracture, isSick, isImmune;

    public int MaxHealth { get; }
    public int CurrentHealth { get; private set; }

    public HealthManagerModel(int maxHealth) => MaxHealth = CurrentHealth = maxHealth;

    public void ChangeCurrentHealth(int amount)
    {
        // For example, with a max of 100, 30 plus -50 clamps to 0 and 90 plus 20 clamps to 100.
        // HealthChanged fires even when the clamped value does not change.
        CurrentHealth = System.Math.Clamp(CurrentHealth + amount, 0, MaxHealth);
        HealthChanged?.Invoke();
    }

    public bool HasFracture { get => hasFracture; set { hasFracture = value; FractureChangedEvent?.Invoke(); } }

    public bool IsSick { get => isSick; set { isSick = value; SickChangedEvent?.Invoke(); } }

    /// <summary>
    /// Immunity changes raise SickChangedEvent, like sickness does. Every setter fires its event
    /// even when the new value equals the old one.
    /// </summary>
    public bool IsImmune { get => isImmune; set { isImmune = value; SickChangedEvent?.Invoke(); } }
}
