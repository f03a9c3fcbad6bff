/*
 * Reply carrying the Leaderboard parsed from a score retrieval.
 */
using P31RestKit;
using P31RestKit.Web;

public class ScoreRetrieveResponse : WebResponse
{
	public ScoreRetrieveResponse()
	{
	}
	#region Public Properties
	public Leaderboard Leaderboard { get; set; }
	#endregion
}
