/*
 * Forwards friend operations to the shared CalletorClient.Get instance: finding users by name,
 * email or Facebook id, listing friends and requests, and adding, removing, confirming or blocking
 * friends. Results come back later as client events. AttachToEvents subscribes private Handle
 * methods to those events once, guarded by mAttachedToEvents, and DetachFromEvents removes them.
 * Most Handle methods pass their arguments to an On method, which raises the matching public event
 * with this object as sender when it has subscribers. A caller therefore has to attach before
 * sending a request if it wants to hear the result on this object's events.
 */
using System;
using Prime31;
using UnityEngine;

/// <summary>
/// Wraps CalletorClient friend calls and re-raises most of the client's events with this object as
/// the sender.
/// </summary>
public class ComboFriends : IXPFriends
{
    /// <summary>
    /// AttachToEvents sets this and DetachFromEvents clears it. Repeated attach calls therefore do
    /// not subscribe twice, which would raise every event twice. A detach without a prior attach
    /// does nothing.
    /// </summary>
    private bool mAttachedToEvents;

    #region EVENTS
    public event EventHandler<EventArgs> FriendAdded;
    public event EventHandler<EventArgs> FriendConfirmed;
    public event EventHandler<EventArgs> FriendBlocked;
    public event EventHandler<EventArgs> FriendRemoved;
    /// <summary>
    /// Raised when a RequestCalletorId reply arrives, carrying the client's EventArgsFindUsers
    /// unchanged.
    /// </summary>
    public event CalletorClient.EventHandlerFindUsers FoundUserByCalletorId;
    /// <summary>
    /// Raised for ListFriends replies. The client's friends list is rewrapped as
    /// EventArgsFindUsers, so subscribers get the same argument type as username searches.
    /// </summary>
    public event FriendsManager.FriendListEventHandler FriendListSucceeded;

    /// <summary>
    /// Raised for ImportFromFacebook replies, and only while this object is attached to the client.
    /// </summary>
    public event CalletorClient.EventHandlerFindUser FindByFacebookIdSucceeded;

    /// <summary>
    /// Each failure event mirrors one client failure event and passes its EventArgsWebError on
    /// unchanged; only the sender becomes this object.
    /// </summary>
    public event EventHandler<EventArgsWebError> FriendListFail;
    public event EventHandler<EventArgsWebError> FriendConfirmationFail;
    public event EventHandler<EventArgsWebError> FriendBlockFail;
    public event EventHandler<EventArgsWebError> FriendRemoveFail;
    public event EventHandler<EventArgsWebError> FriendAddingFail;
    public event EventHandler<EventArgsWebError> FriendFindByUserNameFail;
    public event EventHandler<EventArgsWebError> FindByFacebookIdFailed;

    #region OublicEvents
    /// <summary>
    /// These events are wired directly to CalletorClient.Get. Handlers therefore see the client as
    /// the sender, not this object. They also bypass the attached flag and stay live until they are
    /// removed.
    /// </summary>
    public event CalletorClient.EventHandlerFindUser FindByEmailSucceeded
    {
        add { CalletorClient.Get.FindByEmailSucceeded += value; }
        remove { CalletorClient.Get.FindByEmailSucceeded -= value; }
    }
    public event CalletorClient.EventHandlerError FindByEmailFailed
    {
        add { CalletorClient.Get.FindByEmailFailed += value; }
        remove { CalletorClient.Get.FindByEmailFailed -= value; }
    }

    /// <summary>
    /// AttachToEvents does not subscribe to the pending-list client events, so
    /// SendFriendListPendingRequest results reach callers only through this pair.
    /// </summary>
    public event CalletorClient.EventHandlerFriendsList FriendListPendingRequestsSucceeded
    {
        add { CalletorClient.Get.FriendListPendingSucceeded += value; }
        remove { CalletorClient.Get.FriendListPendingSucceeded -= value; }
    }
    public event CalletorClient.EventHandlerError FriendListPendingRequestsFailed
    {
        add { CalletorClient.Get.FriendListPendingFailed += value; }
        remove { CalletorClient.Get.FriendListPendingFailed -= value; }
    }

    /// <summary>
    /// AttachToEvents also hooks these client events, but to empty handlers. SendFriendListRequests
    /// results are therefore seen only through this pass-through, with the client as sender.
    /// </summary>
    public event CalletorClient.EventHandlerFriendsList FriendListRequestsSucceeded
    {
        add { CalletorClient.Get.FriendListRequestsSucceeded += value; }
        remove { CalletorClient.Get.FriendListRequestsSucceeded -= value; }
    }
    public event CalletorClient.EventHandlerError FriendListRequestsFailed
    {
        add { CalletorClient.Get.FriendListRequestsFailed += value; }
        remove { CalletorClient.Get.FriendListRequestsFailed -= value; }
    }

    #endregion OublicEvents
    #endregion EVENTS
    #region TRIGGERS

    /// <summary>
    /// Every trigger checks for null before invoking, because raising an event that has no
    /// subscribers would throw NullReferenceException.
    /// </summary>
    private void OnFriendAdded(EventArgs e)
    {
        if (FriendAdded != null)
            FriendAdded(this, e);
    }
    private void OnConfirmFriend(EventArgs e)
    {
        if (FriendConfirmed != null)
            FriendConfirmed(this, e);
    }
    private void OnBlockFriend(EventArgs e)
    {
        if (FriendBlocked != null)
            FriendBlocked(this, e);
    }
    private void OnRemoveFriend(EventArgs e)
    {
        if (FriendRemoved != null)
            FriendRemoved(this, e);
    }
    private void OnFriendListingSucceeded(EventArgsFindUsers e)
    {
        if (FriendListSucceeded != null)
            FriendListSucceeded(this, e);
    }
    private void OnFoundUserByCalletorId(EventArgsFindUsers e)
    {
        if (FoundUserByCalletorId != null)
            FoundUserByCalletorId(this, e);
    }
    private void OnFindByFacebookIdSucceeded(EventArgsFindUser e)
    {
        if (FindByFacebookIdSucceeded != null)
            FindByFacebookIdSucceeded(this, e);
    }




    /// <summary>
    /// Failure triggers change nothing in the error arguments; subscribers read the details from
    /// the client's EventArgsWebError.
    /// </summary>
    private void OnFriendAddingFail(EventArgsWebError e)
    {
        if (FriendAddingFail != null)
            FriendAddingFail(this, e);
    }
    private void OnFetchingFriendListFail(EventArgsWebError e)
    {
        if (FriendListFail != null)
            FriendListFail(this, e);
    }
    private void OnFriendConfirmationFail(EventArgsWebError e)
    {
        if (FriendConfirmationFail != null)
            FriendConfirmationFail(this, e);
    }
    private void OnFriendBlockFail(EventArgsWebError e)
    {
        if (FriendBlockFail != null)
            FriendBlockFail(this, e);
    }
    private void OnFriendRemoveFail(EventArgsWebError e)
    {
        if (FriendRemoveFail != null)
            FriendRemoveFail(this, e);
    }
    private void OnFriendFindByUserNameFail(EventArgsWebError e)
    {
        if (FriendFindByUserNameFail != null)
            FriendFindByUserNameFail(this, e);
    }
    private void OnFindByFacebookIdFailed(EventArgsWebError e)
    {
        if (FindByFacebookIdFailed != null)
            FindByFacebookIdFailed(this, e);
    }
    #endregion TRIGGERS
    #region METHODS
    /// <summary>
    /// Subscribes sixteen handlers to the client. Replies that arrive before this call reach only
    /// the client's own subscribers and never raise this object's events.
    /// </summary>
    public void AttachToEvents()
    {
        if (!mAttachedToEvents)
        {
            CalletorClient.Get.FriendAddFailed += HandleFriendAddFailed;
            CalletorClient.Get.FriendAddSucceeded += HandleFriendAddSucceeded;
            CalletorClient.Get.FriendRemoveFailed += HandleFriendRemoveFailed;
            CalletorClient.Get.FriendRemoveSucceeded += HandleFriendRemoveSucceeded;
            CalletorClient.Get.FriendsListFailed += HandleFriendsListFailed;
            CalletorClient.Get.FriendsListSucceeded += HandleFriendsListSucceeded;
            CalletorClient.Get.FindByUsernameSucceeded += HandleFindByUsernameSucceeded;
            CalletorClient.Get.FindByUsernameFailed += HandleFindByUsernameFailed;
            CalletorClient.Get.FriendBlockSucceeded += HandleFriendBlockSucceeded;
            CalletorClient.Get.FriendBlockFailed += HandleFriendBlockFailed;
            CalletorClient.Get.FriendConfirmSucceeded += HandleFriendConfirmSucceeded;
            CalletorClient.Get.FriendConfirmFailed += HandleFriendConfirmFailed;
            CalletorClient.Get.FindByFacebookIdSucceeded += HandleFindByFacebookIdSucceeded;
            CalletorClient.Get.FindByFacebookIdFailed += HandleFindByFacebookIdFailed;
            CalletorClient.Get.FriendListRequestsSucceeded += HandleCalletorClientGetFriendListRequestsSucceeded;
            CalletorClient.Get.FriendListRequestsFailed += HandleCalletorClientGetFriendListRequestsFailed;
            // The flag is set only after every subscription is made, so a second call returns
            // without adding anything.
            mAttachedToEvents = true;
        }
    }
    /// <summary>
    /// Removes exactly the sixteen handlers added in AttachToEvents. A handler added there but not
    /// removed here would stay subscribed after detach and fire twice after the next attach.
    /// </summary>
    public void DetachFromEvents()
    {
        if (mAttachedToEvents)
        {
            CalletorClient.Get.FriendAddFailed -= HandleFriendAddFailed;
            CalletorClient.Get.FriendAddSucceeded -= HandleFriendAddSucceeded;
            CalletorClient.Get.FriendRemoveFailed -= HandleFriendRemoveFailed;
            CalletorClient.Get.FriendRemoveSucceeded -= HandleFriendRemoveSucceeded;
            CalletorClient.Get.FriendsListFailed -= HandleFriendsListFailed;
            CalletorClient.Get.FriendsListSucceeded -= HandleFriendsListSucceeded;
            CalletorClient.Get.FindByUsernameSucceeded -= HandleFindByUsernameSucceeded;
            CalletorClient.Get.FindByUsernameFailed -= HandleFindByUsernameFailed;
            CalletorClient.Get.FriendBlockSucceeded -= HandleFriendBlockSucceeded;
            CalletorClient.Get.FriendBlockFailed -= HandleFriendBlockFailed;
            CalletorClient.Get.FriendConfirmSucceeded -= HandleFriendConfirmSucceeded;
            CalletorClient.Get.FriendConfirmFailed -= HandleFriendConfirmFailed;
            CalletorClient.Get.FindByFacebookIdSucceeded -= HandleFindByFacebookIdSucceeded;
            CalletorClient.Get.FindByFacebookIdFailed -= HandleFindByFacebookIdFailed;
            CalletorClient.Get.FriendListRequestsSucceeded -= HandleCalletorClientGetFriendListRequestsSucceeded;
            CalletorClient.Get.FriendListRequestsFailed -= HandleCalletorClientGetFriendListRequestsFailed;
            mAttachedToEvents = false;
        }
    }
    /// <summary>
    /// Results arrive through FoundUserByCalletorId or FriendFindByUserNameFail.
    /// </summary>
    public void RequestCalletorId(string userName)
    {
        CalletorClient.Get.SendFindByUsername(userName, 10);
    }
    /// <summary>
    /// The reply is raised only through FindByEmailSucceeded or FindByEmailFailed, which are wired
    /// straight to the client, so the attach state has no effect on it.
    /// </summary>
    public void RequestFindByEmail(string email)
    {
        CalletorClient.Get.SendFindByEmail(email);
    }
    /// <summary>
    /// Results arrive through FriendListRequestsSucceeded or FriendListRequestsFailed, with the
    /// client as sender.
    /// </summary>
    public void SendFriendListRequests()
    {
        CalletorClient.Get.SendFriendListRequests();
    }
    /// <summary>
    /// The result is raised as FriendListSucceeded or FriendListFail, but only while attached.
    /// </summary>
    public void ListFriends()
    {
        CalletorClient.Get.SendFriendsList();
    }
    /// <summary>
    /// Setup to be used for display pending requests from other users.
    /// In this case the requester IS NOT AUTOMATICALLY advised of your action.
    /// It won't appear in the their pending list until you accept or block their request.
    /// </summary>
    public void SendFriendListPendingRequest()
    {
        CalletorClient.Get.SendFriendListPending();
    }
    /// <summary>
    /// Success raises FriendAdded with the client's EventArgsMessage typed as EventArgs; failure
    /// raises FriendAddingFail.
    /// </summary>
    public void AddFriend(string friendId)
    {
        CalletorClient.Get.SendFriendAdd(friendId);
    }
    // Used from anywhere to remove friends (which currently is just the confirmation screen)
    public void RemoveFriend(string friendId)
    {
        // Success raises FriendRemoved; failure raises FriendRemoveFail. Both are raised only
        // while attached.
        CalletorClient.Get.SendFriendRemove(friendId);
    }
    /// <summary>
    /// Select through friend requested.  
    /// This should be selected where you have actively chosen to allow them in your team.
    /// </summary>
    /// <param name="friendId"></param>
    public void ConfirmFriend(string friendId)
    {
        // Success raises FriendConfirmed; failure raises FriendConfirmationFail.
        CalletorClient.Get.SendFriendConfirm(friendId);
    }
    /// <summary>
    /// Select through friend requested. 
    /// This should be selected where you want to deny them in your team.
    /// </summary>
    /// <param name="friendId"></param>
    public void BlockFriend(string friendId)
    {
        // Success raises FriendBlocked; failure raises FriendBlockFail.
        CalletorClient.Get.SendFriendBlock(friendId);
    }
    /// <summary>
    /// Sends a single lookup of one user by Facebook id. The outcome is raised as
    /// FindByFacebookIdSucceeded or FindByFacebookIdFailed.
    /// </summary>
    public void ImportFromFacebook(string facebookId)
    {
        CalletorClient.Get.SendFindByFacebookId(facebookId);
    }
    #endregion METHODS
    #region protected methods
    private void HandleCalletorClientGetFriendListPendingRequestsFailed(object sender, EventArgsWebError e)
    {

    }

    private void HandleCalletorClientGetFriendListPendingRequestsSucceeded(object sender, EventArgsFriendsList e)
    {

    }

    /// <summary>
    /// Subscribed by AttachToEvents but empty, so request-list failures reach callers only through
    /// FriendListRequestsFailed.
    /// </summary>
    private void HandleCalletorClientGetFriendListRequestsFailed(object sender, EventArgsWebError e)
    {
    }

    private void HandleCalletorClientGetFriendListRequestsSucceeded(object sender, EventArgsFriendsList e)
    {
    }
    private void HandleFindByFacebookIdFailed(object sender, EventArgsWebError e)
    {
        OnFindByFacebookIdFailed(e);
    }

    private void HandleFindByFacebookIdSucceeded(object sender, EventArgsFindUser e)
    {
        OnFindByFacebookIdSucceeded(e);
    }

    private void HandleFriendConfirmFailed(object sender, EventArgsWebError e)
    {
        OnFriendConfirmationFail(e);
    }

    /// <summary>
    /// The client's EventArgsMessage is passed on as plain EventArgs, so FriendConfirmed
    /// subscribers must cast it to read the message. The add, block and remove successes work the
    /// same way.
    /// </summary>
    private void HandleFriendConfirmSucceeded(object sender, EventArgsMessage e)
    {
        OnConfirmFriend(e);
    }

    private void HandleFriendBlockFailed(object sender, EventArgsWebError e)
    {
        OnFriendBlockFail(e);
    }

    private void HandleFriendBlockSucceeded(object sender, EventArgsMessage e)
    {
        OnBlockFriend(e);
    }

    private void HandleFindByUsernameFailed(object sender, EventArgsWebError e)
    {
        OnFriendFindByUserNameFail(e);
    }

    private void HandleFindByUsernameSucceeded(object sender, EventArgsFindUsers e)
    {
        // A username search success is re-raised under the name FoundUserByCalletorId.
        OnFoundUserByCalletorId(e);
    }

    private void HandleFriendAddSucceeded(object sender, EventArgsMessage e)
    {
        OnFriendAdded(e);
    }

    private void HandleFriendAddFailed(object sender, EventArgsWebError e)
    {
        OnFriendAddingFail(e);
    }

    private void HandleFriendsListSucceeded(object sender, EventArgsFriendsList e)
    {
        // Builds a new EventArgsFindUsers from e.Friends instead of passing the client's
        // arguments, so the list reaches subscribers in the find-users form.
        OnFriendListingSucceeded(new EventArgsFindUsers(e.Friends));
    }

    private void HandleFriendsListFailed(object sender, EventArgsWebError e)
    {
        OnFetchingFriendListFail(e);
    }

    private void HandleFriendRemoveSucceeded(object sender, EventArgsMessage e)
    {
        OnRemoveFriend(e);
    }

    private void HandleFriendRemoveFailed(object sender, EventArgsWebError e)
    {
        OnFriendRemoveFail(e);
    }
    #endregion
}
