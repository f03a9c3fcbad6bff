/// <summary>
/// Base of the match modes that MatchModeManager hands out.
/// </summary>
public abstract class MatchMode
{
    #region Start positions

    public Vector2Serializable P1B1StartPosition { get; set; }
    public Vector2Serializable P1B2StartPosition { get; set; }
    public Vector2Serializable P2B1StartPosition { get; set; }
    public Vector2Serializable P2B2StartPosition { get; set; }
    public Vector2Serializable P1CorePosition { get; set; }
    public Vector2Serializable P2CorePosition { get; set; }

    #endregion

    /// <summary>
    /// True for the versus modes, where each player has a core and loses when it is gone. The
    /// challenge modes and bootcamp can be played without a core of one's own.
    /// </summary>
    public static bool RequiresLocalCore(MatchModes matchMode)
    {
        switch (matchMode)
        {
            case MatchModes.HackTheCore:
            case MatchModes.Blitzkrieg:
                return true;
            default:
                return false;
        }
    }
}
