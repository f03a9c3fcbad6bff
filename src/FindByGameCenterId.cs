/*
 * Looks up a single user by the id posted as gameCenterId, together with the security token. The
 * reply is parsed as FindByGameCenterIdResponse, and its User reaches handlers as
 * EventArgsFindUser through this class's Succeeded event. No app name is sent. Transport, parsing
 * and server errors are raised through the inherited Failed event.
 */
using System.Text;
using UnityEngine;

public class FindByGameCenterId : WebMethod
{
    public FindByGameCenterId()
        : base()
    {
        mMethodName = "findByGameCenterId";
    }

    #region Event handling

    public event CalletorClient.EventHandlerFindUser Succeeded;
    
    public void Send(string gameCenterId)
    {
        // Build http form
        WWWForm form = new WWWForm();
        AddSecurityToken(form);
        form.AddField("gameCenterId", gameCenterId, System.Text.Encoding.UTF8);
        SendRequest(form);
    }

    #endregion

    #region Response

    protected override WebResponse DeserialiseResponse(string response)
    {
        return Serialization.FromString<FindByGameCenterIdResponse>(response);
    }

    protected void OnSucceeded(EventArgsFindUser e)
    {
        if (Succeeded != null) Succeeded(this, e);
    }
    
    protected override void ResponseSuccess(WebResponse webResponse)
    {
        FindByGameCenterIdResponse response = (FindByGameCenterIdResponse)webResponse;
        OnSucceeded(new EventArgsFindUser(response));
    }

    #endregion
}
