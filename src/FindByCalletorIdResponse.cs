/// <summary>
/// Response of findByCalletorId. It adds nothing to FindUserResponse, whose User is reported.
/// </summary>
public class FindByCalletorIdResponse : FindUserResponse
{
    public FindByCalletorIdResponse()
        : base()
    {
        
    }
}
