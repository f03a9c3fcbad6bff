/*
 * Reply holding player leaderboard results; the list starts empty, so it is non-null until the
 * setter assigns null.
 */
using System.Collections.Generic;
using P31RestKit;
using P31RestKit.Web;

public class ScoresRetrieveForPlayerResponse : WebResponse
{
	#region Private Properties
	private List<PlayerLeaderboardResult> mList = new List<PlayerLeaderboardResult>();
	#endregion

	public ScoresRetrieveForPlayerResponse()
	{
	}
	#region Public Properties
	public List<PlayerLeaderboardResult> List
	{
		get { return mList; }
		set { mList = value; }
	}
	#endregion
}
