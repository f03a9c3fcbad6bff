/*
 * Changes the account password. Send posts the security token with the old and new password
 * strings. A successful reply raises Succeeded with EventArgs.Empty, because
 * PasswordChangeResponse carries no fields of its own.
 */
using UnityEngine;
using System;
using System.Text;
using P31RestKit;
using P31RestKit.Web;

public class PasswordChangeResponse : WebResponse
{
    #region Nested Classes
    #endregion
    #region Public Properties
    #endregion
    #region Constructors
    public PasswordChangeResponse()
	{
	}
    #endregion
}

public class PasswordChange : WebMethod
{
    #region Events
    public event CalletorClient.EventHandler Succeeded;
    #endregion
    #region Constructors/Destructors
    public PasswordChange()
    {
        mMethodName = "passwordChange";
    }
    #endregion
    #region Methods
    public void Send(string encryptedOldPassword, string encryptedNewPassword)
    {
        WWWForm form = new WWWForm();
        // Unlike most requests here, no app name is added; only the token and the two password
        // fields are sent, exactly as passed.
        AddSecurityToken(form);
        form.AddField("oldPassword", encryptedOldPassword, Encoding.UTF8);
        form.AddField("newPassword", encryptedNewPassword, Encoding.UTF8);
        SendRequest(form);
    }
    protected override WebResponse DeserialiseResponse(string response)
    {
        return Serialization.FromString<PasswordChangeResponse>(response);
    }

    protected void OnSucceeded(EventArgs e)
    {
        if (Succeeded != null)
        {
            Succeeded(this, e);
        }
    }
    protected override void ResponseSuccess(WebResponse webResponse)
    {
        // The response object is not read; only the fact of success is signalled.
        OnSucceeded(EventArgs.Empty);
    }
    #endregion
}
