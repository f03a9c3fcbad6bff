/*
 * Requests a list of open matches from matchListOpen. It posts the security token, the app name, a
 * result limit as rows and a duration as reserve. The reply is parsed as MatchListOpenResponse,
 * and its List is raised as EventArgsMatchListOpen through this class's Succeeded event. Failures
 * reach the inherited Failed event.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class MatchListOpen : WebMethod
{
    public MatchListOpen()
        : base()
    {
        mMethodName = "matchListOpen";
    }

    #region Event handling

    public event CalletorClient.EventHandlerMatchListOpen Succeeded;
    public void Send(int maxResults, int reserveDuration)
    {
        // Build http form
        WWWForm form = new WWWForm();
        AddSecurityToken(form);
        AddAppName(form);
        form.AddField("rows", maxResults.ToString(), System.Text.Encoding.UTF8);
        // Both numbers go as decimal text, e.g. maxResults 10 and reserveDuration 60 post rows
        // "10" and reserve "60".
        form.AddField("reserve", reserveDuration.ToString(), System.Text.Encoding.UTF8);
        SendRequest(form);
    }

    #endregion

    #region Response

    protected override WebResponse DeserialiseResponse(string response)
    {
        return Serialization.FromString<MatchListOpenResponse>(response);
    }

    protected void OnSucceeded(EventArgsMatchListOpen e)
    {
        if (Succeeded != null) Succeeded(this, e);
    }

    protected override void ResponseSuccess(WebResponse webResponse)
    {
        MatchListOpenResponse response = (MatchListOpenResponse)webResponse;
        OnSucceeded(new EventArgsMatchListOpen(response.List));
    }

    #endregion
}
