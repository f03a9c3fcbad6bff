using UnityEngine;

/// <summary>
/// Turn stage base.
/// </summary>
public abstract class TurnStageBase
{
    protected DojoSequencer mDojoSequencer = null;


    public DojoSequencer TurnSequencer
    {
        get
        {
            return (mDojoSequencer);
        }
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    abstract public bool Update();
    
    /// <summary>
    /// Ends the stage.
    /// </summary>
    abstract public void EndStage();
}
