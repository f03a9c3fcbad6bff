/*
 * Asks the server to delete one match by id. It posts the security token, the app name and matchId
 * to devMatchDelete. The reply is read as DevMatchDeleteResponse, and its MatchId becomes the
 * Succeeded message. Transport, parsing and server errors go to the inherited Failed event.
 */
using System.Text;
using UnityEngine;

public class DevMatchDelete : WebMethodMessage
{
    public DevMatchDelete()
        : base()
    {
        mMethodName = "devMatchDelete";
    }

    public void Send(string matchId)
    {
        // Build http form
        WWWForm form = new WWWForm();
        AddSecurityToken(form);
        AddAppName(form);
        form.AddField("matchId", matchId, System.Text.Encoding.UTF8);
        SendRequest(form);
    }

    #region Response

    protected override WebResponse DeserialiseResponse(string response)
    {
        return Serialization.FromString<DevMatchDeleteResponse>(response);
    }

    protected override void ResponseSuccess(WebResponse webResponse)
    {
        DevMatchDeleteResponse response = (DevMatchDeleteResponse)webResponse;
        OnSucceeded(new EventArgsMessage(response.MatchId));
    }

    #endregion
}
