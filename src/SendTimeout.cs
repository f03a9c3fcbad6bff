/*
 * Reports a timeout on a match identified by id, sending the token, app name and match id. The
 * match id returned in the reply, rather than the argument, reaches subscribers as an
 * EventArgsMessage through the inherited OnSucceeded.
 */
using UnityEngine;
using P31RestKit;
using P31RestKit.Web;
using System.Text;

public class SendTimeoutResponse : WebResponse
{
    public SendTimeoutResponse()
    {
    }
    #region Publics Properties
    public string MatchId { get; set; }
    #endregion
}

public class SendTimeout : WebMethodMessage
{
    public SendTimeout()
    {
        mMethodName = "sendTimeout";
    }
    #region Methods
    public void Send(string matchId)
    {
        WWWForm form = new WWWForm();
        AddSecurityToken(form);
        AddAppName(form);
        form.AddField("matchId", matchId, Encoding.UTF8);
        SendRequest(form);
    }

    protected override WebResponse DeserialiseResponse(string response)
    {
        return Serialization.FromString<SendTimeoutResponse>(response);
    }

    protected override void ResponseSuccess(WebResponse webResponse)
    {
        // The cast throws InvalidCastException for any other response type.
        SendTimeoutResponse sendTimeoutResponse = (SendTimeoutResponse)webResponse;

        OnSucceeded(new EventArgsMessage(sendTimeoutResponse.MatchId));
    }
    #endregion
}
