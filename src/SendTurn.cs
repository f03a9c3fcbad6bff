/*
 * Submits a turn in a match. After the token and app name, it sends the match id as text and the
 * turn's opaque payload as binary form data. The match id returned in the reply reaches
 * subscribers as an EventArgsMessage through the inherited OnSucceeded.
 */
using UnityEngine;
using P31RestKit;
using P31RestKit.Web;
using System.Text;

public class SendTurnResponse : WebResponse
{
    public SendTurnResponse()
    {
    }
    #region Publics Properties
    public string MatchId { get; set; }
    #endregion
}

public class SendTurn : WebMethodMessage
{
    public SendTurn()
    {
        mMethodName = "sendTurn";
    }
    #region Methods
    public void Send(string matchId, byte[] payload)
    {
        WWWForm form = new WWWForm();
        AddSecurityToken(form);
        AddAppName(form);
        form.AddField("matchId", matchId, Encoding.UTF8);
        // The payload bytes are not inspected here; their layout is agreed between the caller and
        // the server.
        form.AddBinaryData("payload", payload);

        SendRequest(form);
    }

    protected override WebResponse DeserialiseResponse(string response)
    {
        return Serialization.FromString<SendTurnResponse>(response);
    }

    protected override void ResponseSuccess(WebResponse webResponse)
    {
        SendTurnResponse sendTurnResponse = (SendTurnResponse)webResponse;

        OnSucceeded(new EventArgsMessage(sendTurnResponse.MatchId));
    }
    #endregion
}
