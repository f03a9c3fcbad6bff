/*
 * Looks up a single user by an external id posted as the facebookId field, together with the
 * security token. The reply is parsed as FindByFacebookIdResponse, whose inherited User is wrapped
 * in EventArgsFindUser and raised through Succeeded. No app name is sent. Transport, parsing and
 * server errors go to the inherited Failed event.
 */
using System.Text;
using UnityEngine;

public class FindByFacebookId : WebMethod
{
    public FindByFacebookId()
        : base()
    {
        mMethodName = "findByFacebookId";
    }

    #region Event handling

    public event CalletorClient.EventHandlerFindUser Succeeded;
    
    public void Send(string facebookId)
    {
        // Build http form
        WWWForm form = new WWWForm();
        AddSecurityToken(form);
        form.AddField("facebookId", facebookId, System.Text.Encoding.UTF8);
        SendRequest(form);
    }

    #endregion

    #region Response

    protected override WebResponse DeserialiseResponse(string response)
    {
        return Serialization.FromString<FindByFacebookIdResponse>(response);
    }

    protected void OnSucceeded(EventArgsFindUser e)
    {
        if (Succeeded != null) Succeeded(this, e);
    }
    
    protected override void ResponseSuccess(WebResponse webResponse)
    {
        FindByFacebookIdResponse response = (FindByFacebookIdResponse)webResponse;
        OnSucceeded(new EventArgsFindUser(response));
    }

    #endregion
}
