using System;

/// <summary>
/// Carries the load-out item the player chose to equip on the current code walker.
/// </summary>
public class EquipeItemToCodeWalkerEventArgs : EventArgs
{
    public readonly CSLoadOutItem SelectedItem;

    public EquipeItemToCodeWalkerEventArgs(CSLoadOutItem csItem)
    {
        SelectedItem = csItem;
    }
}
