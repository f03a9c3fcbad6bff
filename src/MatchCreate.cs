/*
 * Creates a match by posting the security token, the app name and a caller-serialised match
 * payload to matchCreate. The reply is parsed as MatchCreateResponse, and the new MatchId becomes
 * the Succeeded message. Failures arrive through Failed.
 */
using UnityEngine;

public class MatchCreate : WebMethodMessage
{
    public MatchCreate()
        : base()
    {
        mMethodName = "matchCreate";
    }

    /// <summary>
    /// Sends a Create web method
    /// </summary>
    /// <param name="payload">Serialised Match class</param>
    public void Send(byte[] payload)
    {
        // Build http form
        WWWForm form = new WWWForm();
        AddSecurityToken(form);
        AddAppName(form);
        // Binary data makes WWWForm send a multipart post, with the bytes passed through
        // unchanged.
        form.AddBinaryData("payload", payload);
        SendRequest(form);
    }

    #region Response
    protected override WebResponse DeserialiseResponse(string response)
    {
        return Serialization.FromString<MatchCreateResponse>(response);
    }

    protected override void ResponseSuccess(WebResponse webResponse)
    {
        MatchCreateResponse response = (MatchCreateResponse)webResponse;
        OnSucceeded(new EventArgsMessage(response.MatchId));
    }

    #endregion
}
