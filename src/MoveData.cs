/*
 * Wraps a single bot script, and Clone copies that script through the script's own Clone method.
 */
using System;

[Serializable]
public class MoveData
{
    public BotScript NewMoveSets;
  
    public MoveData()
    {
    }

    public MoveData Clone()
    {
        MoveData clone = (MoveData)this.MemberwiseClone();
        clone.NewMoveSets = NewMoveSets.Clone();
        return clone;
    }
}
