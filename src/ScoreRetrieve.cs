/*
 * Retrieves a page of entries from a named leaderboard and raises Succeeded with the parsed
 * Leaderboard, wrapped unchanged in EventArgsScoreRetrieve. The request sets the starting row, row
 * count, sort order and a friends-only flag, plus an optional time window.
 */
using System;
using UnityEngine;
using P31RestKit;
using P31RestKit.Web;
using System.Text;



public class EventArgsScoreRetrieve : System.EventArgs
{
    #region Private Properties
    private Leaderboard mLeaderboard;
    #endregion

    #region Constructor
    public EventArgsScoreRetrieve(Leaderboard leaderboard)
    {
        mLeaderboard = leaderboard;
    }
    #endregion

    #region Public Properties
    public Leaderboard Leaderboard
    {
        get { return mLeaderboard; }
    }
    #endregion
}

public class ScoreRetrieve : WebMethod
{
	#region Constructors/Destructors
	public ScoreRetrieve()
	{
		mMethodName = "scoreRetrieve";
	}
	#endregion
	
	#region Events
	public event CalletorClient.EventHandlerScoreRetrieve Succeeded;
	#endregion
	#region Methods
	public void Send(string leaderboardName, int start, int rows, int numDays, SortOrder sortOrder, bool friendsOnly)
	{
		WWWForm form = new WWWForm();

		AddSecurityToken(form);
		AddAppName(form);

		form.AddField("leaderboardName", leaderboardName, Encoding.UTF8);
		form.AddField("start", start.ToString(), Encoding.UTF8);
		form.AddField("rows", rows.ToString(), Encoding.UTF8);

		// The time window is optional: with numDays 7, "timeScope" is sent as "7", while 0 or any
		// negative value leaves the field out entirely.
		if (numDays > 0)
		{
			form.AddField("timeScope", numDays.ToString(), Encoding.UTF8);
		}

		form.AddField("sortOrder", sortOrder.ToString(), Encoding.UTF8);
		// Enum and bool values go out through ToString, so sortOrder is sent as a member name and
		// friendsOnly as "True" or "False".
		form.AddField("friendsOnly", friendsOnly.ToString(), Encoding.UTF8);
		SendRequest(form);
	}
	protected override WebResponse DeserialiseResponse(string response)
	{
		return Serialization.FromString<ScoreRetrieveResponse>(response);
	}

    protected void OnSucceeded(EventArgsScoreRetrieve e)
	{
		if (Succeeded != null)
		{
			Succeeded(this, e);
		}
	}
	
	protected override void ResponseSuccess(WebResponse webResponse)
	{
		ScoreRetrieveResponse scoreRetrieveResponse = (ScoreRetrieveResponse)webResponse;

        OnSucceeded(new EventArgsScoreRetrieve(scoreRetrieveResponse.Leaderboard));
	}
	#endregion
}
