/// <summary>
/// Reply of matchCreate, adding the MatchId that Succeeded reports.
/// </summary>
public class MatchCreateResponse : WebResponse
{
    public MatchCreateResponse() : base()
    {
        
    }
    public string MatchId { get; set; }
}
