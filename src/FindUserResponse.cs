/// <summary>
/// Abstract base of the single-user lookup replies, supplying the User that EventArgsFindUser
/// reads.
/// </summary>
public abstract class FindUserResponse : WebResponse
{
    protected FindUserResponse()
        : base()
    {

    }

    public User User { get; set; }
}
