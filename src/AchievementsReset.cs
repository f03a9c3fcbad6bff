/*
 * Asks the server to reset achievements for the current app. It sends only the security token and
 * app name and parses the reply as AchievementsResetResponse.
 */
using UnityEngine;
using P31RestKit;
using P31RestKit.Web;

public class AchievementsReset : WebMethodSimple
{
	#region Constructors/Destructors
	public AchievementsReset()
	{
		mMethodName = "achievementsReset";
	}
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
		return Serialization.FromString<AchievementsResetResponse>(response);
	}
	#endregion
}
