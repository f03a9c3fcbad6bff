/*
 * Holds a match's id, status, creation time, current participant and participant list. The list
 * starts empty, so Participants is non-null unless a caller assigns null.
 */
using System.Collections.Generic;

/// <summary>
/// Store match data required between scene loads
/// </summary>
public class TurnBasedMatch
{
    public string MatchId { get; set; }
    public TurnBasedMatchStatus TurnBasedMatchStatus { get; set; }

    private List<TurnBasedParticipant> mParticipants = new List<TurnBasedParticipant>();
    public List<TurnBasedParticipant> Participants 
    {
        get { return mParticipants; }
        set { mParticipants = value; } 
    }
    public string CreationDateTime { get; set; }

    public string CurrentParticipant { get; set; }
}
