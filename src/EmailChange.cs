/*
 * Posts a new email address and the re-entered password to emailChange along with the security
 * token. The caller must encrypt the password before calling Send. On success, the NewEmail echoed
 * by the server is the message raised through Succeeded.
 */
using System.Text;
using UnityEngine;

public class EmailChange : WebMethodMessage
{
    public EmailChange()
        : base()
    {
        mMethodName = "emailChange";
    }

    public void Send(string newEmail, string encryptedReenteredPassword)
    {
        // Build http form
        WWWForm form = new WWWForm();
        // Unlike the match calls, this form carries no app name field.
        AddSecurityToken(form);
        
        form.AddField("newEmail", newEmail, System.Text.Encoding.UTF8);
        form.AddField("password", encryptedReenteredPassword, System.Text.Encoding.UTF8);

        SendRequest(form);
    }

    #region Response

    protected override WebResponse DeserialiseResponse(string response)
    {
        return Serialization.FromString<EmailChangeResponse>(response);
    }

    protected override void ResponseSuccess(WebResponse webResponse)
    {
        EmailChangeResponse response = (EmailChangeResponse)webResponse;
        OnSucceeded(new EventArgsMessage(response.NewEmail));
    }

    #endregion
}
