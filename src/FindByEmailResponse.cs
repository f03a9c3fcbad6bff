/// <summary>
/// Reply of findByEmail. The Email property is never passed on to handlers.
/// </summary>
public class FindByEmailResponse : FindUserResponse
{
    public FindByEmailResponse()
        : base()
    {
        
    }
    public string Email { get; set; }
}
