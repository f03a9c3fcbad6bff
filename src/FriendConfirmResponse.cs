/// <summary>
/// Reply of friendConfirm, adding the FriendId that Succeeded reports.
/// </summary>
public class FriendConfirmResponse : WebResponse
{
    public FriendConfirmResponse()
        : base()
    {

    }
    public string FriendId { get; set; }
}
