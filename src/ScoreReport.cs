/*
 * Reports a score to a named leaderboard by sending the token, app name, leaderboard name, score
 * format and score.
 */
using UnityEngine;
using P31RestKit;
using P31RestKit.Web;
using System.Text;

public class ScoreReport : WebMethodSimple
{
	#region Constructors/Destructors
	public ScoreReport()
	{
		mMethodName = "scoreReport";
	}
	#endregion
	
	#region Methods
	public void Send(string leaderboardName, ScoreFormat format, string score)
	{
		WWWForm form = new WWWForm();
		AddSecurityToken(form);

        AddAppName(form);

		form.AddField("leaderboardName", leaderboardName, Encoding.UTF8);
		// The format goes out as its enum member name; the score is already a string and is sent
		// unchanged.
		form.AddField("scoreFormat", format.ToString(), Encoding.UTF8);
		form.AddField("score", score, Encoding.UTF8);
		SendRequest(form);
    }
	protected override WebResponse DeserialiseResponse(string response)
	{
		return Serialization.FromString<ScoreReportResponse>(response);
	}
	#endregion
}
