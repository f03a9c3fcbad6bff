/*
 * Fetches turn-based matches and raises Succeeded with the parsed list. MatchesList posts the
 * token, the app name and a fixed day range. It then wraps the MatchesListResponse list,
 * unchanged, in EventArgsMatchesList.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using P31RestKit;
using P31RestKit.Web;
using System.Text;

public class EventArgsMatchesList : System.EventArgs
{
	#region Private Properties
	private List<TurnBasedMatch> mMatches;
	#endregion
	
	#region Constructor
	public EventArgsMatchesList(List<TurnBasedMatch> matches)
	{
		mMatches = matches;
	}
	#endregion
	
	#region Public Properties
	public List<TurnBasedMatch> Matches
	{
		get { return mMatches; }
	}
	#endregion
}

public class MatchesList : WebMethod
{
	#region Events
	public event CalletorClient.EventHandlerMatchesList Succeeded;
	#endregion
	#region Events/Delegates
	public MatchesList()
	{
		mMethodName = "matchesList";
	}
	#endregion
	
	#region Methods
	public void Send()
	{
		WWWForm form = new WWWForm();
		AddSecurityToken(form);
		AddAppName(form);
		// The range is always 30, sent as the string "30"; callers cannot change it.
		form.AddField("days", "30", Encoding.UTF8);
		SendRequest(form);
	}
	
	protected override WebResponse DeserialiseResponse(string response)
	{
		return Serialization.FromString<MatchesListResponse>(response);
	}

    protected void OnSucceeded(EventArgsMatchesList e)
    {
        // Subscribers are optional; when none are attached, the result is dropped.
        if (Succeeded != null)
        {
            Succeeded(this, e);
        }
    }
	
	protected override void ResponseSuccess(WebResponse webResponse)
	{
		MatchesListResponse matchesListResponse = (MatchesListResponse)webResponse;
		
		OnSucceeded(new EventArgsMatchesList(matchesListResponse.List));		
	}
	#endregion
}
