/*
 * Fetches a list of PlayerLeaderboardResult entries. Send posts only the security token and app
 * name. The parsed list is passed to Succeeded subscribers inside
 * EventArgsScoresRetrieveForPlayer.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using P31RestKit;
using P31RestKit.Web;

public class EventArgsScoresRetrieveForPlayer : System.EventArgs
{
	#region Private Properties
	private List<PlayerLeaderboardResult> mList;
	#endregion
	
	#region Constructor
	public EventArgsScoresRetrieveForPlayer(List<PlayerLeaderboardResult> list)
	{
		mList = list;
	}
	#endregion
	
	#region Public Properties
	public List<PlayerLeaderboardResult> List
	{
		get { return mList; }
	}
	#endregion
}

public class ScoresRetrieveForPlayer : WebMethod
{
	#region Constructors/Destructors
	public ScoresRetrieveForPlayer()
	{
		mMethodName = "scoresRetrieveForPlayer";
	}
	#endregion
	
	#region Events
    public event CalletorClient.EventHandlerScoresRetrieveForPlayer Succeeded;
	#endregion
	#region Methods
	public void Send()
	{
		WWWForm form = new WWWForm();
		
		AddSecurityToken(form);
		AddAppName(form);
		
		SendRequest(form);
	}
	protected override WebResponse DeserialiseResponse(string response)
	{
		return Serialization.FromString<ScoresRetrieveForPlayerResponse>(response);
	}

    protected void OnSucceeded(EventArgsScoresRetrieveForPlayer e)
	{
		// Without subscribers, the result is discarded.
		if (Succeeded != null)
		{
			Succeeded(this, e);
		}
	}
	
	protected override void ResponseSuccess(WebResponse webResponse)
	{
		// The cast throws InvalidCastException for any other response type; the list is passed on
		// by reference, not copied.
		ScoresRetrieveForPlayerResponse scoresRetrieveForPlayerResponse = (ScoresRetrieveForPlayerResponse)webResponse;

		OnSucceeded(new EventArgsScoresRetrieveForPlayer(scoresRetrieveForPlayerResponse.List));
	}
	#endregion
}
