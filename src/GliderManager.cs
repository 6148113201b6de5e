/*
 * Holds the speed boost and raises SpeedChanged with the new value on every set, even when the
 * value is unchanged.
 */
using System;

/// <summary>
/// The glider's item upgrades.
/// </summary>
public class GliderManager
{
    private float speedBoost;
    public event EventHandler<FloatEventArgs> SpeedChanged;

    public float SpeedBoost
    {
        get => speedBoost;
        set { speedBoost = value; SpeedChanged?.Invoke(this, new FloatEventArgs(value)); }
    }
}
