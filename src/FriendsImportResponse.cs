/// <summary>
/// Reply of friendsImport; it adds no fields to WebResponse.
/// </summary>
public class FriendsImportResponse : WebResponse
{
    public FriendsImportResponse()
        : base()
    {

    }
}
