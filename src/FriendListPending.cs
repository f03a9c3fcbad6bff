/*
 * Fetches a user list from friendListPending, sending only the security token. The reply is parsed
 * as FriendListPendingResponse, and its List reaches handlers as EventArgsFriendsList through this
 * class's Succeeded event. Failures come through the inherited Failed event.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendListPending : WebMethod
{
    public FriendListPending()
        : base()
    {
        mMethodName = "friendListPending";
    }

    public event CalletorClient.EventHandlerFriendsList Succeeded;
    public void Send()
    {
        // Build http form
        WWWForm form = new WWWForm();
        AddSecurityToken(form);
        SendRequest(form);
    }

    protected override WebResponse DeserialiseResponse(string response)
    {
        return Serialization.FromString<FriendListPendingResponse>(response);
    }

    protected void OnSucceeded(EventArgsFriendsList e)
    {
        if (Succeeded != null) Succeeded(this, e);
    }

    protected override void ResponseSuccess(WebResponse webResponse)
    {
        FriendListPendingResponse response = (FriendListPendingResponse)webResponse;
        OnSucceeded(new EventArgsFriendsList(response.List));
    }
}
