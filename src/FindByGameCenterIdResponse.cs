/// <summary>
/// Reply of findByGameCenterId; only the inherited User is read.
/// </summary>
public class FindByGameCenterIdResponse : FindUserResponse
{
    public FindByGameCenterIdResponse()
        : base()
    {
        
    }
}
