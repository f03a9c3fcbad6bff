/// <summary>
/// Reply of emailChange, adding the NewEmail passed on to Succeeded.
/// </summary>
public class EmailChangeResponse : WebResponse
{
    public EmailChangeResponse()
        : base()
    {
        
    }
    public string NewEmail { get; set; }
}
