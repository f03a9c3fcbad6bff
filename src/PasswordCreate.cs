/*
 * Creates an account from an email, a password string and a username. No security token is added.
 * Instead, the form carries the app version, name, platform and language ahead of the three
 * account fields, and the reply is parsed as a field-less PasswordCreateResponse.
 */
using UnityEngine;
using P31RestKit;
using P31RestKit.Web;
using System.Text;

public class PasswordCreateResponse : WebResponse
{
	#region Nested Classes
	#endregion
	#region Public Properties
	#endregion
	#region Constructors
	public PasswordCreateResponse()
	{
	}
	#endregion
}

public class PasswordCreate : WebMethodSimple
{
	#region Events
	#endregion
	
	#region Constructors/Destructors
	public PasswordCreate()
	{
		mMethodName = "passwordCreate";
	}
	#endregion
	
	#region Methods
	public void Send(string email, string encryptedPassword, string username)
	{
		WWWForm form = new WWWForm();
		AddAppVersion(form);
		AddAppName(form);
		AddPlatform(form);
		AddLanguage(form);
		form.AddField("email", email, Encoding.UTF8);
		// The password goes out under the key "pw", exactly as passed.
		form.AddField("pw", encryptedPassword, Encoding.UTF8);
		form.AddField("name", username, Encoding.UTF8);
		SendRequest(form);
	}
	protected override WebResponse DeserialiseResponse(string response)
	{
		return Serialization.FromString<PasswordCreateResponse>(response);
	}
	#endregion
}
