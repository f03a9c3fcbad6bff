/*
 * Loads a single match by posting the security token, the app name and matchId to matchLoad. The
 * reply is parsed as MatchLoadResponse, and its Match is handed to handlers as EventArgsMatchLoad
 * through this class's Succeeded event. Transport, parsing and server errors go to the inherited
 * Failed event.
 */
using System.Text;
using UnityEngine;

public class MatchLoad : WebMethod
{
    public MatchLoad()
        : base()
    {
        mMethodName = "matchLoad";
    }

    #region Event handling

    public event CalletorClient.EventHandlerMatchLoad Succeeded;
    public void Send(string matchId)
    {
        // Build http form
        WWWForm form = new WWWForm();
        AddSecurityToken(form);
        AddAppName(form);
        form.AddField("matchId", matchId, System.Text.Encoding.UTF8);
        SendRequest(form);
    }

    #endregion

    #region Response

    protected override WebResponse DeserialiseResponse(string response)
    {
        return Serialization.FromString<MatchLoadResponse>(response);
    }

    protected void OnSucceeded(EventArgsMatchLoad e)
    {
        if (Succeeded != null) Succeeded(this, e);
    }

    protected override void ResponseSuccess(WebResponse webResponse)
    {
        MatchLoadResponse response = (MatchLoadResponse)webResponse;
        OnSucceeded(new EventArgsMatchLoad(response.Match));
    }

    #endregion
}
