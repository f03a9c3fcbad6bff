/*
 * Searches users by username, posting the security token, the search text and a result limit to
 * findByUsername. The reply is parsed as FindByUsernameResponse, and its whole List is handed to
 * Succeeded as EventArgsFindUsers. Unlike the single-user lookups, this can return many users.
 * Errors arrive through the inherited Failed event.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class FindByUsername : WebMethod
{
    public FindByUsername() : base()
    {
        mMethodName = "findByUsername";
    }

    public event CalletorClient.EventHandlerFindUsers Succeeded;
    public void Send(string username, int maxResults)
    {
        // Build http form
        WWWForm form = new WWWForm();
        AddSecurityToken(form);
        form.AddField("username", username, System.Text.Encoding.UTF8);
        // The limit travels as the rows field in text form, e.g. maxResults 20 is sent as "20".
        form.AddField("rows", maxResults.ToString(), System.Text.Encoding.UTF8);
        SendRequest(form);
    }

    protected override WebResponse DeserialiseResponse(string response)
    {
        return Serialization.FromString<FindByUsernameResponse>(response);
    }

    protected void OnSucceeded(EventArgsFindUsers e)
    {
        if (Succeeded != null) Succeeded(this, e);
    }

    protected override void ResponseSuccess(WebResponse webResponse)
    {
        FindByUsernameResponse response = (FindByUsernameResponse)webResponse;
        OnSucceeded(new EventArgsFindUsers(response.List));
    }
}
