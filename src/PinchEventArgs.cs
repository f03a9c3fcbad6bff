using System;

/// <summary>
/// Carries how far a pinch moved, as given to the constructor.
/// </summary>
public class PinchEventArgs : EventArgs
{
    public float PinchAmount;
    /// <summary>
    /// The amount that user pinches
    /// </summary>
    public PinchEventArgs(float pinchAmount)
    {
        PinchAmount = pinchAmount;
    }
}
