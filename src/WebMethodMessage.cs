/// <summary>
/// Base for calls whose success yields one string, raised through Succeeded as EventArgsMessage.
/// </summary>
public abstract class WebMethodMessage : WebMethod
{
    protected WebMethodMessage()
        : base()
    {
    }

    public event CalletorClient.EventHandlerMessage Succeeded;

    protected void OnSucceeded(EventArgsMessage e)
    {
        if (Succeeded != null) Succeeded(this, e);
    }
}
