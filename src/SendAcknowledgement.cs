/*
 * Acknowledges a match by id, posting the token, app name and match id. On success, the match id
 * read from the reply, not the one passed to Send, reaches subscribers as an EventArgsMessage
 * through the inherited OnSucceeded.
 */
using UnityEngine;
using P31RestKit;
using P31RestKit.Web;
using System.Text;



public class SendAcknowledgementResponse : WebResponse
{
	public SendAcknowledgementResponse()
	{
	}
	#region Publics Properties
	public string MatchId { get; set; }
	#endregion
}

public class SendAcknowledgement : WebMethodMessage
{
	public SendAcknowledgement()
	{
		mMethodName = "sendAcknowledgement";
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
		return Serialization.FromString<SendAcknowledgementResponse>(response);
	}
	
	protected override void ResponseSuccess(WebResponse webResponse)
	{
		// The cast throws InvalidCastException for any other response type.
		SendAcknowledgementResponse sendAcknowledgementResponse = (SendAcknowledgementResponse)webResponse;
		
		OnSucceeded(new EventArgsMessage(sendAcknowledgementResponse.MatchId));
	}
	#endregion
}
