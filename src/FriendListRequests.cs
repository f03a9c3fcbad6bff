/*
 * Fetches a user list from friendListRequests, posting only the security token. The reply is
 * parsed as FriendListRequestsResponse, and its List is wrapped in EventArgsFriendsList and raised
 * through Succeeded. This uses the same event type as FriendsList and FriendListPending, so
 * handlers can be shared. Errors arrive through Failed.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendListRequests : WebMethod
{
    public FriendListRequests()
        : base()
    {
        mMethodName = "friendListRequests";
    }

    #region Event handling

    public event CalletorClient.EventHandlerFriendsList Succeeded;
    public void Send()
    {
        // Build http form
        WWWForm form = new WWWForm();
        AddSecurityToken(form);
        SendRequest(form);
    }

    #endregion

    #region Response

    protected override WebResponse DeserialiseResponse(string response)
    {
        return Serialization.FromString<FriendListRequestsResponse>(response);
    }

    protected void OnSucceeded(EventArgsFriendsList e)
    {
        if (Succeeded != null) Succeeded(this, e);
    }

    protected override void ResponseSuccess(WebResponse webResponse)
    {
        FriendListRequestsResponse response = (FriendListRequestsResponse)webResponse;
        OnSucceeded(new EventArgsFriendsList(response.List));
    }

    #endregion
}
