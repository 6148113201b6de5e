using System;

/// <summary>
/// Carries one float as event data.
/// </summary>
public class FloatEventArgs : EventArgs
{
    public float MyFloat { get; }

    public FloatEventArgs(float myFloat) => MyFloat = myFloat;
}
