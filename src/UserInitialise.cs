/*
 * Signs a user in by one of three routes: email with password, Facebook data, or Game Center data.
 * Each Send variant builds a form with the same app version, name, platform and language fields,
 * plus an optional iOS notification token, and then adds its own route fields. No route sends a
 * security token. The reply is parsed as UserInitialiseResponse, and its id, username and photo
 * URL are copied into EventArgsUserInitialise for Succeeded subscribers.
 */
using System;
using System.Text;
using UnityEngine;
using P31RestKit;
using P31RestKit.Web;

public class UserInitialiseResponse : WebResponse
{
	public UserInitialiseResponse()
	{
	}
	#region Publics Properties
	public string CalletorId { get; set; }
	public string Username { get; set; }
    public string PhotoUrl { get; set; }
	#endregion
}

/// <summary>
/// Read-only snapshot of the three reply values, set once in the constructor.
/// </summary>
public class EventArgsUserInitialise: System.EventArgs
{
	#region Private Properties
	private string mCalletorID;
    private string mUsername;
    private string mPhotoUrl;
    #endregion

	#region Constructor
	public EventArgsUserInitialise(string calletorId, string userName, string photoUrl)
	{
		mCalletorID = calletorId;
        mUsername = userName;
        mPhotoUrl = photoUrl;
    }
    #endregion
	
	#region Public Properties

	public string CalletorId
	{
		get { return mCalletorID; }
	}
    public string Username
    {
        get { return mUsername; }
    }
    public string PhotoUrl
    {
        get { return mPhotoUrl; }
    }
    #endregion
}

public class UserInitialise : WebMethod
{
	#region Events
	public event CalletorClient.EventHandlerUserInitialise Succeeded;
	#endregion
	#region Events/Delegates
	public UserInitialise()
	{
		mMethodName = "userInitialise";
	}
	#endregion

	#region Methods
    public void Send(string email, string encryptedPassword)
    {
        WWWForm form = new WWWForm();

        AddAppVersion(form);
        AddAppName(form);
        AddPlatform(form);
        AddLanguage(form);

        AddNotificationToken(form);
        
        form.AddField("email", email, Encoding.UTF8);
        // The password goes out under the key "pw", exactly as passed.
        form.AddField("pw", encryptedPassword, Encoding.UTF8);

        SendRequest(form);
    }

    public void SendFb(FacebookUserData data)
    {
        WWWForm form = new WWWForm();

        AddAppVersion(form);
        AddAppName(form);
        AddPlatform(form);
        AddLanguage(form);

        AddNotificationToken(form);

        // The Facebook id, name and photo URL are sent in place of an email and password.
        form.AddField("facebookId", data.Id, Encoding.UTF8);
        form.AddField("facebookName", data.Name, Encoding.UTF8);
        form.AddField("facebookPhotoUrl", data.PhotoUrl, Encoding.UTF8);

        SendRequest(form);
    }

    public void SendGC(GameCenterUserData data)
    {
        WWWForm form = new WWWForm();

        AddAppVersion(form);
        AddAppName(form);
        AddPlatform(form);
        AddLanguage(form);

        AddNotificationToken(form);

        // Game Center supplies only an id and a name; no photo URL is sent on this route.
        form.AddField("gameCenterId", data.Id, Encoding.UTF8);
        form.AddField("gameCenterName", data.Name, Encoding.UTF8);

        SendRequest(form);
    }

    protected override WebResponse DeserialiseResponse(string response)
	{
		return Serialization.FromString<UserInitialiseResponse>(response);
	}

    protected void OnSucceeded(EventArgsUserInitialise e)
    {
        if (Succeeded != null)
        {
            Succeeded(this, e);
        }
    }

    protected override void ResponseSuccess(WebResponse webResponse)
	{
		// The cast throws InvalidCastException for any other response type.
		UserInitialiseResponse userInitialiseResponse = (UserInitialiseResponse)webResponse;
		
		OnSucceeded(new EventArgsUserInitialise(userInitialiseResponse.CalletorId, userInitialiseResponse.Username, userInitialiseResponse.PhotoUrl));		
	}

    private void AddNotificationToken(WWWForm form)
    {
        // The token bytes go out as binary data under "iosNotification" only when the manager
        // returns some; on null, the field is simply omitted.
        byte[] deviceToken = NotificationsManager.Get.GetIosDeviceToken();
        if (deviceToken != null)
        {
            form.AddBinaryData("iosNotification", deviceToken);
        }

    }

    #endregion
}
