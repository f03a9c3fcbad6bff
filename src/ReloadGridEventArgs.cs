using System;

/// <summary>
/// Asks the load-out grid to rebuild on the Parts tab with this id (a prefab name or purchase id)
/// selected.
/// </summary>
public class ReloadGridEventArgs : EventArgs
{
    public readonly string CurrentMeleeItemId;

    public ReloadGridEventArgs(string currentItemId)
    {
        CurrentMeleeItemId = currentItemId;
    }
}
