/// <summary>
/// Reply of matchDecline, adding the MatchId that Succeeded reports.
/// </summary>
public class MatchDeclineResponse : WebResponse
{
    public MatchDeclineResponse()
        : base()
    {

    }
    public string MatchId { get; set; }
}
