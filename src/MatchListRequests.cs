/*
 * Fetches MatchRequest entries, each pairing a Match with a User, from matchListRequests. It posts
 * the security token and the app name. The reply's List is raised as EventArgsMatchListRequests
 * through this class's own Succeeded event. Errors come through the inherited Failed event.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatchListRequests : WebMethod
{
    public MatchListRequests()
        : base()
    {
        mMethodName = "matchListRequests";
    }

    #region Event handling

    public event CalletorClient.EventHandlerMatchListRequests Succeeded;
    public void Send()
    {
        // Build http form
        WWWForm form = new WWWForm();
        AddSecurityToken(form);
        AddAppName(form);
        SendRequest(form);
    }

    #endregion

    #region Response

    protected override WebResponse DeserialiseResponse(string response)
    {
        return Serialization.FromString<MatchListRequestsResponse>(response);
    }

    protected void OnSucceeded(EventArgsMatchListRequests e)
    {
        if (Succeeded != null) Succeeded(this, e);
    }

    protected override void ResponseSuccess(WebResponse webResponse)
    {
        MatchListRequestsResponse response = (MatchListRequestsResponse)webResponse;
        OnSucceeded(new EventArgsMatchListRequests(response.List));
    }

    #endregion
}
