/*
 * Posts a list of ids to friendsImport as one calletorIds field, joined with ',' by
 * Utils.ConvertListToDelimitedString, along with the security token. The reply has no data, so
 * success is reported as EventArgs.Empty.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class FriendsImport : WebMethodSimple
{
    public FriendsImport()
        : base()
    {
        mMethodName = "friendsImport";
    }

    public void Send(List<string> calletorIds)
    {
        // Build http form
        WWWForm form = new WWWForm();
        AddSecurityToken(form);
        form.AddField("calletorIds", Utils.ConvertListToDelimitedString(calletorIds, ','), System.Text.Encoding.UTF8);
        SendRequest(form);
    }

    protected override WebResponse DeserialiseResponse(string response)
    {
        return Serialization.FromString<FriendsImportResponse>(response);
    }
}
