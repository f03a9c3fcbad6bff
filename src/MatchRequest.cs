/// <summary>
/// Pairs a Match with a User in the matchListRequests reply.
/// </summary>
public class MatchRequest
{
    public MatchRequest()
    {
    }

    public Match Match { get; set; }
    public User User { get; set; }
}
