/// <summary>
/// Reply of findByFacebookId; only the inherited User is read.
/// </summary>
public class FindByFacebookIdResponse : FindUserResponse
{
    public FindByFacebookIdResponse()
        : base()
    {
        
    }
}
