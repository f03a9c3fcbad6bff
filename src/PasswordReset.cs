/*
 * Requests a password reset for an email address and raises Succeeded, with empty event arguments,
 * when the server accepts it.
 */
using UnityEngine;
using System;
using System.Text;
using P31RestKit;
using P31RestKit.Web;

public class PasswordResetResponse : WebResponse
{
	#region Nested Classes
	#endregion
	#region Public Properties
	#endregion
	#region Constructors
	public PasswordResetResponse()
	{
	}
	#endregion
}

public class PasswordReset : WebMethod
{
    #region Events
    public event CalletorClient.EventHandler Succeeded;
    #endregion
    #region Constructors/Destructors
    public PasswordReset()
	{
		mMethodName = "passwordReset";
	}
	#endregion


	#region Methods
	public void Send(string email)
	{
        WWWForm form = new WWWForm();
        // The form carries only the email: no security token, app name or device fields.
        form.AddField("email", email, Encoding.UTF8);
        SendRequest(form);
	}

    protected void OnSucceeded(EventArgs e)
    {
        // With no subscribers, the success goes unreported.
        if (Succeeded != null)
        {
            Succeeded(this, e);
        }
    }
    protected override WebResponse DeserialiseResponse(string response)
	{
		return Serialization.FromString<PasswordResetResponse>(response);
	}
    protected override void ResponseSuccess(WebResponse webResponse)
    {
        // PasswordResetResponse has no fields, so nothing is read from it.
        OnSucceeded(EventArgs.Empty);
    }
	#endregion
}
