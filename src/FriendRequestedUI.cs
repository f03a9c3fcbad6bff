/*
 * A row for an incoming friend request that offers accept, reject and block. Initialise fills the
 * name, login icon and avatar from the user. Each action method calls FriendsManager.Get with the
 * user's CalletorId and attaches its own success and failure handlers. Every handler detaches both
 * handlers of its pair. Success destroys the row, and acceptance also relists the friends and
 * requests. Failure keeps the row and shows a generic error through
 * HakitsuManager.ShowGenericErrorMessages. FriendRequestedUIButtons children call these methods.
 */
using System;
using UnityEngine;

public class FriendRequestedUI : FriendUI
{
    private FriendRequestedUIButtons mBlockFriendButton;
    private FriendRequestedUIButtons mRejectFriendButton;
    private FriendRequestedUIButtons mAcceptFriendButton;

    private readonly string mBlockFriendButtonGameObjectName = "BlockFriendButton";
    private readonly string mRejectFriendButtonGameObjectName = "RejectFriendButton";
    private readonly string mAcceptFriendButtonGameObjectName = "AcceptFriendButton";

    protected override void Awake()
    {
        base.Awake();

        // Unlike the lookups in FriendUI.Awake, a missing button child is tolerated here and
        // leaves its field null.
        Transform blockFrientButtonTransform = base.gameObject.transform.FindChild(mBlockFriendButtonGameObjectName);
        if (blockFrientButtonTransform != null)
        {
            mBlockFriendButton = blockFrientButtonTransform.GetComponent<FriendRequestedUIButtons>();
        }

        Transform rejectFriendButtonTransform = base.gameObject.transform.FindChild(mRejectFriendButtonGameObjectName);
        if (rejectFriendButtonTransform != null)
        {
            mRejectFriendButton = rejectFriendButtonTransform.GetComponent<FriendRequestedUIButtons>();
        }

        Transform acceptFriendButtonTransform = base.gameObject.transform.FindChild(mAcceptFriendButtonGameObjectName);
        if (acceptFriendButtonTransform != null)
        {
            mAcceptFriendButton = acceptFriendButtonTransform.GetComponent<FriendRequestedUIButtons>();
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void Initialise(User user)
    {
        mUser = user;
        mUserNameLabel.text = mUser.Username;

        ChangeLoginTypeSprite(mUser.LoginType);

        mUser.AvatarDownloaded += HandleMUserAvatarDownloaded;
        mUser.GetAvatar();
    }

    void HandleMUserAvatarDownloaded(object sender, AvatarEventArgs e)
    {
        mAvatarTexture.mainTexture = e.Avatar;
        mUser.AvatarDownloaded -= HandleMUserAvatarDownloaded;

    }

    public void AcceptFriend()
    {
        // The confirmation is sent before the handlers are attached, while RejectFriend and
        // BlockFriend attach their handlers first.
        FriendsManager.Get.ConfirmFriend(mUser.CalletorId);
        FriendsManager.Get.FriendConfirmationFail += HandleFriendsManagerGetFriendConfirmationFail;
        FriendsManager.Get.FriendConfirmed += HandleFriendsManagerGetFriendConfirmed;
    }

    void HandleFriendsManagerGetFriendConfirmed(object sender, EventArgs e)
    {
        // This is the same clear-and-relist refresh that the import flows and the SelectFriends
        // menu button run.
        FriendsMenuManager.Get.ClearFriendList();
        FriendsMenuManager.Get.ListFriends();
        FriendsMenuManager.Get.ListFriendsRequests();

        FriendsManager.Get.FriendConfirmationFail -= HandleFriendsManagerGetFriendConfirmationFail;
        FriendsManager.Get.FriendConfirmed -= HandleFriendsManagerGetFriendConfirmed;

        // Destroying the GameObject removes the whole row with its button children; Unity carries
        // out the destruction after the current update loop.
        Destroy(this.gameObject);
    }

    void HandleFriendsManagerGetFriendConfirmationFail(object sender, EventArgsWebError e)
    {
        FriendsManager.Get.FriendConfirmationFail -= HandleFriendsManagerGetFriendConfirmationFail;
        FriendsManager.Get.FriendConfirmed -= HandleFriendsManagerGetFriendConfirmed;

        // On failure the row stays in place, so the player can try the action again.
        HakitsuManager.ShowGenericErrorMessages(e.ErrorId);
    }

    public void RejectFriend()
    {
        FriendsManager.Get.FriendRemoved += HandleFriendsManagerGetFriendRemoved;
        FriendsManager.Get.FriendRemoveFail += HandleFriendsManagerGetFriendRemoveFail;
        // Rejecting goes through RemoveFriend with the requester's CalletorId, and its success
        // also destroys the row.
        FriendsManager.Get.RemoveFriend(mUser.CalletorId);
    }

    void HandleFriendsManagerGetFriendRemoveFail(object sender, EventArgsWebError e)
    {
        FriendsManager.Get.FriendRemoved -= HandleFriendsManagerGetFriendRemoved;
        FriendsManager.Get.FriendRemoveFail -= HandleFriendsManagerGetFriendRemoveFail;

        HakitsuManager.ShowGenericErrorMessages(e.ErrorId);
    }

    void HandleFriendsManagerGetFriendRemoved(object sender, EventArgs e)
    {
        FriendsManager.Get.FriendRemoved -= HandleFriendsManagerGetFriendRemoved;
        FriendsManager.Get.FriendRemoveFail -= HandleFriendsManagerGetFriendRemoveFail;

        Destroy(this.gameObject);
    }

    public void BlockFriend()
    {
        FriendsManager.Get.FriendBlocked += HandleFriendsManagerGetFriendBlocked;
        FriendsManager.Get.FriendBlockFail += HandleFriendsManagerGetFriendBlockFail;
        // Blocking attaches its handlers before the call and, like rejection, destroys the row on
        // success without relisting.
        FriendsManager.Get.BlockFriend(mUser.CalletorId);
    }

    void HandleFriendsManagerGetFriendBlockFail(object sender, EventArgsWebError e)
    {
        FriendsManager.Get.FriendBlocked -= HandleFriendsManagerGetFriendBlocked;
        FriendsManager.Get.FriendBlockFail -= HandleFriendsManagerGetFriendBlockFail;

        HakitsuManager.ShowGenericErrorMessages(e.ErrorId);
    }

    void HandleFriendsManagerGetFriendBlocked(object sender, EventArgs e)
    {
        FriendsManager.Get.FriendBlocked -= HandleFriendsManagerGetFriendBlocked;
        FriendsManager.Get.FriendBlockFail -= HandleFriendsManagerGetFriendBlockFail;

        Destroy(this.gameObject);
    }
}
