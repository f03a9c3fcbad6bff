/// <summary>
/// Reply of devMatchDelete, adding the MatchId that Succeeded reports.
/// </summary>
public class DevMatchDeleteResponse : WebResponse
{
    public DevMatchDeleteResponse() : base()
    {
        
    }
    public string MatchId { get; set; }
}
