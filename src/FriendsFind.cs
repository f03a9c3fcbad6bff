/*
 * Matches external ids against the service's users through the friendsFind method. Two send
 * methods exist, one posting a facebookIds field and one posting gameCenterIds, each with the
 * security token. Both parse the reply as FriendsFindResponse and raise the same Succeeded event
 * with its List. Because of this, a handler cannot tell from the event which kind of lookup
 * produced it. Failures come through the inherited Failed event.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class FriendsFind : WebMethod
{
    public FriendsFind()
        : base()
    {
        mMethodName = "friendsFind";
    }

    public event CalletorClient.EventHandlerFriendsList Succeeded;
    
    public void SendFindFacebook(List<string> facebookIds)
    {
        // Build http form
        WWWForm form = new WWWForm();
        AddSecurityToken(form);
        // The whole id list travels as one field, joined by Utils.ConvertListToDelimitedString
        // with ',' as the separator.
        form.AddField("facebookIds", Utils.ConvertListToDelimitedString(facebookIds, ','), System.Text.Encoding.UTF8);
        SendRequest(form);
    }

    public void SendFindGameCenter(List<string> gameCenterIds)
    {
        // Build http form
        WWWForm form = new WWWForm();
        AddSecurityToken(form);
        form.AddField("gameCenterIds", Utils.ConvertListToDelimitedString(gameCenterIds, ','), System.Text.Encoding.UTF8);
        SendRequest(form);
    }

    protected override WebResponse DeserialiseResponse(string response)
    {
        return Serialization.FromString<FriendsFindResponse>(response);
    }

    protected void OnSucceeded(EventArgsFriendsList e)
    {
        if (Succeeded != null) Succeeded(this, e);
    }

    protected override void ResponseSuccess(WebResponse webResponse)
    {
        FriendsFindResponse response = (FriendsFindResponse)webResponse;
        OnSucceeded(new EventArgsFriendsList(response.List));
    }
}
