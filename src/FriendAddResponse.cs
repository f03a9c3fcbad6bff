/// <summary>
/// Reply of friendAdd, adding the FriendId that Succeeded reports.
/// </summary>
public class FriendAddResponse : WebResponse
{
    public FriendAddResponse()
        : base()
    {

    }
    public string FriendId { get; set; }
}
