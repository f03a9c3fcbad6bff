/// <summary>
/// Reply of friendBlock, adding the FriendId that Succeeded reports.
/// </summary>
public class FriendBlockResponse : WebResponse
{
    public FriendBlockResponse()
        : base()
    {

    }
    public string FriendId { get; set; }
}
