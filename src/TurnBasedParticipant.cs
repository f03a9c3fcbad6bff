/// <summary>
/// Store participant required between scene loads
/// </summary>
public class TurnBasedParticipant
{
    /// <summary>
    /// The opponent and player lookups read User.CalletorId, so User must be set.
    /// </summary>
    public User User { get; set; }
    public TurnBasedParticipantStatus TurnBasedParticipantStatus { get; set; }
    public string LastTurnDateTime { get; set; }
    public TurnBasedMatchOutcome TurnBasedMatchOutcome { get; set; }
}
