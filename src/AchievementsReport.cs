/*
 * Reports progress on one named achievement by posting the token, app name, achievement name and
 * percentage, then parses the reply as AchievementsReportResponse.
 */
using UnityEngine;
using P31RestKit;
using P31RestKit.Web;
using System.Text;
using System.Globalization;

public class AchievementsReport : WebMethodSimple
{
	#region Constructors/Destructors
	public AchievementsReport()
	{
		mMethodName = "achievementsReport";
	}
	#endregion
	
	#region Methods
	public void Send(string achievementName, float percentageComplete)
	{
		WWWForm form = new WWWForm();
		AddSecurityToken(form);

        AddAppName(form);

		// The name is sent as given, UTF-8 encoded; the percentage is not range-checked here, so
		// 150.5 goes out as "150.5".
		form.AddField("achievementName", achievementName, Encoding.UTF8);
		// The float is written with the invariant culture, so the decimal separator is always
		// a period.
		form.AddField("percentageComplete", percentageComplete.ToString(CultureInfo.InvariantCulture), Encoding.UTF8);
		SendRequest(form);
    }
	protected override WebResponse DeserialiseResponse(string response)
	{
		return Serialization.FromString<AchievementsReportResponse>(response);
	}
	#endregion
}
