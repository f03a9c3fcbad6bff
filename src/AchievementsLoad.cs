/*
 * Requests the stored achievements for the current app and passes them to Succeeded subscribers.
 * Send posts a form with the security token and app name. The reply is parsed as
 * AchievementsLoadResponse, and its list is handed on unchanged.
 */
using UnityEngine;
using P31RestKit;
using P31RestKit.Web;

public class AchievementsLoad : WebMethod
{
	#region Events/Delegates
	public AchievementsLoad()
	{
		mMethodName = "achievementsLoad";
	}
	#endregion

	#region Events
	public event CalletorClient.EventHandlerAchievementsLoad Succeeded;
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
		return Serialization.FromString<AchievementsLoadResponse>(response);
	}
	
	protected void OnSucceeded(AchievementsLoadedEventArgs e)
	{
		if (Succeeded != null)
		{
			Succeeded(this, e);
		}
	}
	
	protected override void ResponseSuccess(WebResponse webResponse)
	{
		// The cast throws InvalidCastException if the response passed in is not an
		// AchievementsLoadResponse.
		AchievementsLoadResponse achievementsLoadResponse = (AchievementsLoadResponse)webResponse;
		
		OnSucceeded(new AchievementsLoadedEventArgs(achievementsLoadResponse.List));
	}
	#endregion
}
