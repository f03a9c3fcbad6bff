/*
 * Looks up a single user by email address. Send posts the security token and the email field to
 * findByEmail, and the reply is parsed as FindByEmailResponse. Its User is wrapped in
 * EventArgsFindUser and raised through this class's own Succeeded event. That event takes a
 * find-user handler rather than the message handler used by WebMethodMessage. Every error arrives
 * through the inherited Failed event.
 */
using System.Text;
using UnityEngine;

public class FindByEmail : WebMethod
{
    public FindByEmail()
        : base()
    {
        mMethodName = "findByEmail";
    }

    #region Event handling

    public event CalletorClient.EventHandlerFindUser Succeeded;
    public void Send(string emailAddress)
    {
        // Build http form
        WWWForm form = new WWWForm();
        AddSecurityToken(form);
        form.AddField("email", emailAddress, System.Text.Encoding.UTF8);
        SendRequest(form);
    }

    #endregion

    #region Response

    protected override WebResponse DeserialiseResponse(string response)
    {
        return Serialization.FromString<FindByEmailResponse>(response);
    }
    
    protected void OnSucceeded(EventArgsFindUser e)
    {
        if (Succeeded != null) Succeeded(this, e);
    }
    
    protected override void ResponseSuccess(WebResponse webResponse)
    {
        FindByEmailResponse response = (FindByEmailResponse)webResponse;
        OnSucceeded(new EventArgsFindUser(response));
    }

    #endregion
}
