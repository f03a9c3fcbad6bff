/// <summary>
/// Reply of devMatchDeleteAll; it adds no fields to WebResponse.
/// </summary>
public class DevMatchDeleteAllResponse : WebResponse
{
    public DevMatchDeleteAllResponse()
        : base()
    {
    }
}
