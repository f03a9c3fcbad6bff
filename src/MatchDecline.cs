/*
 * Declines a match by posting the security token, the app name and matchId to matchDecline. The
 * MatchId echoed in MatchDeclineResponse becomes the Succeeded message. Transport, parsing and
 * server errors are raised through the inherited Failed event.
 */
using System.Text;
using UnityEngine;

public class MatchDecline : WebMethodMessage
{
    public MatchDecline()
        : base()
    {
        mMethodName = "matchDecline";
    }

    /// <summary>
    /// Sends a Decline web method
    /// </summary>
    public void Send(string matchId)
    {
        // Build http form
        WWWForm form = new WWWForm();
        AddSecurityToken(form);
        AddAppName(form);
        form.AddField("matchId", matchId, System.Text.Encoding.UTF8);
        SendRequest(form);
    }

    #region Response

    protected override WebResponse DeserialiseResponse(string response)
    {
        return Serialization.FromString<MatchDeclineResponse>(response);
    }

    protected override void ResponseSuccess(WebResponse webResponse)
    {
        MatchDeclineResponse response = (MatchDeclineResponse)webResponse;
        OnSucceeded(new EventArgsMessage(response.MatchId));
    }

    #endregion
}
