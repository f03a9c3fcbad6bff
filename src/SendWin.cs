/*
 * Reports a win in a match. After the token and app name, it sends the match id as text and an
 * opaque byte payload as binary data. The match id returned in the reply reaches subscribers as an
 * EventArgsMessage through the inherited OnSucceeded.
 */
using UnityEngine;
using P31RestKit;
using P31RestKit.Web;
using System.Text;

public class SendWinResponse : WebResponse
{
    public SendWinResponse()
    {
    }
    #region Publics Properties
    public string MatchId { get; set; }
    #endregion
}

public class SendWin : WebMethodMessage
{
    public SendWin()
    {
        mMethodName = "sendWin";
    }
    #region Methods
    public void Send(string matchId, byte[] payload)
    {
        WWWForm form = new WWWForm();
        AddSecurityToken(form);
        AddAppName(form);
        form.AddField("matchId", matchId, Encoding.UTF8);
        form.AddBinaryData("payload", payload);

        SendRequest(form);
    }

    protected override WebResponse DeserialiseResponse(string response)
    {
        return Serialization.FromString<SendWinResponse>(response);
    }

    protected override void ResponseSuccess(WebResponse webResponse)
    {
        // The cast throws InvalidCastException for any other response type.
        SendWinResponse sendWinResponse = (SendWinResponse)webResponse;

        OnSucceeded(new EventArgsMessage(sendWinResponse.MatchId));
    }
    #endregion
}
