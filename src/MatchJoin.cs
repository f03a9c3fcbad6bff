/*
 * Joins a match by posting the security token, the app name, matchId and a binary payload to
 * matchJoin. The binary field makes the form a multipart post. On success, the MatchId echoed in
 * MatchJoinResponse becomes the Succeeded message. Errors go to Failed.
 */
using System.Text;
using UnityEngine;

public class MatchJoin : WebMethodMessage
{
    public MatchJoin()
        : base()
    {
        mMethodName = "matchJoin";
    }

    /// <summary>
    /// Sends a Join web method
    /// </summary>
    public void Send(string matchId, byte[] payload)
    {
        // Build http form
        WWWForm form = new WWWForm();
        AddSecurityToken(form);
        AddAppName(form);
        form.AddField("matchId", matchId, System.Text.Encoding.UTF8);
        form.AddBinaryData("payload", payload);
        SendRequest(form);
    }

    #region Response

    protected override WebResponse DeserialiseResponse(string response)
    {
        return Serialization.FromString<MatchJoinResponse>(response);
    }

    protected override void ResponseSuccess(WebResponse webResponse)
    {
        MatchJoinResponse response = (MatchJoinResponse)webResponse;
        OnSucceeded(new EventArgsMessage(response.MatchId));
    }

    #endregion
}
