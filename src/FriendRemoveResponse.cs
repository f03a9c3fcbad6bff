/// <summary>
/// Reply of friendRemove, adding the FriendId that Succeeded reports.
/// </summary>
public class FriendRemoveResponse : WebResponse
{
    public FriendRemoveResponse()
        : base()
    {

    }
    public string FriendId { get; set; }
}
