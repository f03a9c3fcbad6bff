/*
 * Requests a match against a given opponent, sending the opponent id as text and an opaque byte
 * payload as binary form data. On success, the opponent id returned by the server reaches
 * subscribers as an EventArgsMessage through the inherited OnSucceeded.
 */
using UnityEngine;
using P31RestKit;
using P31RestKit.Web;
using System.Text;

public class MatchRequestResponse : WebResponse
{
	public MatchRequestResponse()
	{
	}
	#region Publics Properties
	public string OpponentId { get; set; }
	#endregion
}

public class MatchRequestMessage : WebMethodMessage
{
	public MatchRequestMessage()
	{
		mMethodName = "matchRequest";
	}
	#region Methods
	public void Send(string opponentId, byte[] payload)
	{
		WWWForm form = new WWWForm();
		
		AddSecurityToken(form);
		AddAppName(form);
		form.AddField("opponentId", opponentId, Encoding.UTF8);
		form.AddBinaryData("payload", payload);
		
		SendRequest(form);
	}
	
	protected override WebResponse DeserialiseResponse(string response)
	{
		return Serialization.FromString<MatchRequestResponse>(response);
	}
	
	protected override void ResponseSuccess(WebResponse webResponse)
	{
		// The cast throws InvalidCastException unless the response is a MatchRequestResponse.
		MatchRequestResponse matchRequestResponse = (MatchRequestResponse)webResponse;
		
		OnSucceeded(new EventArgsMessage(matchRequestResponse.OpponentId));
	}
	#endregion
}
