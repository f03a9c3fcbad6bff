/*
 * Posts only the security token and the app name to devMatchDeleteAll. The reply holds no data, so
 * WebMethodSimple raises Succeeded with EventArgs.Empty, and Failed reports every error.
 */
using UnityEngine;

public class DevMatchDeleteAll : WebMethodSimple
{
    public DevMatchDeleteAll()
        : base()
    {
        mMethodName = "devMatchDeleteAll";
    }

    public void Send()
    {
        // Build http form
        WWWForm form = new WWWForm();
        AddSecurityToken(form);
        AddAppName(form);
        SendRequest(form);
    }

    #region Response

    protected override WebResponse DeserialiseResponse(string response)
    {
        return Serialization.FromString<DevMatchDeleteAllResponse>(response);
    }

    #endregion
}
