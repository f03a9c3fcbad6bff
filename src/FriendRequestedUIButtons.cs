/*
 * Each button on a friend request row dispatches by its inspector-set type to the
 * FriendRequestedUI on its parent. Accept acts at once. Block and Reject first show a RetryCancel
 * popup with a confirmation text and listen to its retry and cancel events, and the retry handler
 * then performs the chosen action. mListenForEvents records that this button opened the popup, so
 * its handlers return early on any event that arrives after it has stopped listening.
 */
using System;
using UnityEngine;

public class FriendRequestedUIButtons : CalletorBehaviour
{
    public enum FriendRequestedButtonType
    {
        None,
        Block,
        Reject,
        Accept
    }

    /// <summary>
    /// With None, or any value not listed in the switch, a click does nothing.
    /// </summary>
    public FriendRequestedButtonType CurrentFriendRequestedButtonType;

    private FriendRequestedUI mFriendRequestedButton;

    private bool mListenForEvents;

    private readonly string mRejectText = "FRIENDS_POPUP_REJECT";
    private readonly string mBlockText = "FRIENDS_POPUP_BLOCK";

    protected override void Awake()
    {
        base.Awake();
        // The FriendRequestedUI must be on the direct parent; otherwise this field is null and
        // Accept or a confirmed action throws.
        mFriendRequestedButton = base.transform.parent.gameObject.GetComponent<FriendRequestedUI>();
    }

    void OnClick()
    {
        switch (CurrentFriendRequestedButtonType)
        {
            case FriendRequestedButtonType.Accept:
                mFriendRequestedButton.AcceptFriend();
                break;
            case FriendRequestedButtonType.Block:
                // The flag is set before subscribing and showing the popup, so the retry or cancel
                // that follows is handled.
                mListenForEvents = true;
                PopUpManager.Get.SendCancel += HandlePopUpManagerGetSendCancel;
                PopUpManager.Get.SendRetry += HandlePopUpManagerGetSendRetry;
                PopUpManager.Get.ShowPopUp(PopUpManager.PopUpType.RetryCancel, TextManager.Get.RequestText(mBlockText));
                break;
            case FriendRequestedButtonType.Reject:
                mListenForEvents = true;
                PopUpManager.Get.SendCancel += HandlePopUpManagerGetSendCancel;
                PopUpManager.Get.SendRetry += HandlePopUpManagerGetSendRetry;
                PopUpManager.Get.ShowPopUp(PopUpManager.PopUpType.RetryCancel, TextManager.Get.RequestText(mRejectText));
                break;
            default:
                break;
        }
    }

    void HandlePopUpManagerGetSendRetry(object sender, EventArgs e)
    {
        if (!mListenForEvents)
        {
            return;
        }

        // The flag is cleared before acting, so a repeated retry event cannot run the action
        // twice.
        mListenForEvents = false;

        PopUpManager.Get.SendCancel -= HandlePopUpManagerGetSendCancel;
        PopUpManager.Get.SendRetry -= HandlePopUpManagerGetSendRetry;
        PopUpManager.Get.HidePopUp(PopUpManager.PopUpType.RetryCancel);

        // Accept never reaches this point, because it does not open the popup.
        switch (CurrentFriendRequestedButtonType)
        {
            case FriendRequestedButtonType.Block:
                mFriendRequestedButton.BlockFriend();
                break;
            case FriendRequestedButtonType.Reject:
                mFriendRequestedButton.RejectFriend();
                break;
            default:
                break;
        }
    }

    void HandlePopUpManagerGetSendCancel(object sender, EventArgs e)
    {
        if (!mListenForEvents)
        {
            return;
        }

        PopUpManager.Get.SendCancel -= HandlePopUpManagerGetSendCancel;
        PopUpManager.Get.SendRetry -= HandlePopUpManagerGetSendRetry;
        PopUpManager.Get.HidePopUp(PopUpManager.PopUpType.RetryCancel);

        mListenForEvents = false;
    }
}
