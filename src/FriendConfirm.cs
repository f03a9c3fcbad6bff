/*
 * Posts the security token and the given id as friendId to friendConfirm. The FriendId echoed in
 * FriendConfirmResponse becomes the message of Succeeded. Every failure is raised through the
 * inherited Failed event.
 */
using System.Text;
using UnityEngine;

public class FriendConfirm : WebMethodMessage
{
    public FriendConfirm()
        : base()
    {
        mMethodName = "friendConfirm";
    }

    public void Send(string friendCalletorId)
    {
        // Build http form
        WWWForm form = new WWWForm();
        AddSecurityToken(form);
        form.AddField("friendId", friendCalletorId, System.Text.Encoding.UTF8);
        SendRequest(form);
    }

    #region Response

    protected override WebResponse DeserialiseResponse(string response)
    {
        return Serialization.FromString<FriendConfirmResponse>(response);
    }

    protected override void ResponseSuccess(WebResponse webResponse)
    {
        FriendConfirmResponse response = (FriendConfirmResponse)webResponse;
        OnSucceeded(new EventArgsMessage(response.FriendId));
    }

    #endregion
}
