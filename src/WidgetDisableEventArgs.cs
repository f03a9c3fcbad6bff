using System;

/// <summary>
/// Tells the chop-shop widgets to show as enabled (true) or disabled (false).
/// </summary>
public class WidgetDisableEventArgs : EventArgs
{
    public readonly bool DisableStatus;

    public WidgetDisableEventArgs(bool status)
    {
        DisableStatus = status;
    }
}
