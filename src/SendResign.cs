/*
 * Resigns from a match identified by id, posting the token, app name and match id. A successful
 * reply's match id reaches subscribers as an EventArgsMessage through the inherited OnSucceeded.
 * It is read from the reply, not copied from the argument.
 */
using UnityEngine;
using P31RestKit;
using P31RestKit.Web;
using System.Text;

public class SendResignResponse : WebResponse
{
    public SendResignResponse()
    {
    }
    #region Publics Properties
    public string MatchId { get; set; }
    #endregion
}

public class SendResign : WebMethodMessage
{
    public SendResign()
    {
        mMethodName = "sendResign";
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
        return Serialization.FromString<SendResignResponse>(response);
    }

    protected override void ResponseSuccess(WebResponse webResponse)
    {
        // The cast throws InvalidCastException for any other response type.
        SendResignResponse sendResignResponse = (SendResignResponse)webResponse;

        OnSucceeded(new EventArgsMessage(sendResignResponse.MatchId));
    }
    #endregion
}
