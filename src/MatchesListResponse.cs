/*
 * Reply holding the list of turn-based matches; the list starts empty, so it stays non-null unless
 * the setter assigns null.
 */
using System.Collections.Generic;
using P31RestKit;
using P31RestKit.Web;



public class MatchesListResponse : WebResponse
{
	#region Private Properties
	private List<TurnBasedMatch> mList = new List<TurnBasedMatch>();
	#endregion

	public MatchesListResponse()
	{
	}
	#region Public Properties
	public List<TurnBasedMatch> List
	{
		get { return mList; }
		set { mList = value; }
	}
	#endregion
}
