/// <summary>
/// Reply of matchJoin, adding the MatchId that Succeeded reports.
/// </summary>
public class MatchJoinResponse : WebResponse
{
    public MatchJoinResponse()
        : base()
    {

    }
    public string MatchId { get; set; }
}
