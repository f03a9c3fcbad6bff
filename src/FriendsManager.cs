using System;
using System.Collections.Generic;
using Prime31;
using P31RestKit;
using UnityEngine;

/// <summary>
/// A Singleton class which provides methods for sending requests to the FriendsService API.
/// </summary>
public class FriendsManager : CalletorBehaviour
{
    #region Singleton

    /// <summary>
    /// Set by the first Awake to survive and read through Get; stays null until some FriendsManager
    /// has woken, so Get can return null before then.
    /// </summary>
    private static FriendsManager mInstance = null;

    public delegate void FriendListEventHandler(object sender, EventArgsFindUsers e);

    #endregion

    #region Fields

    /// <summary>
    /// Created in Awake, so every event accessor and request method throws NullReferenceException
    /// if used on an instance whose Awake has not run or that was destroyed as a duplicate.
    /// </summary>
    ComboFriends mInterface;

    #endregion

    #region Events

    /// <summary>
    /// Triggered when find by email succeeds.
    /// </summary>
    public event CalletorClient.EventHandlerFindUser FindByEmailSucceeded
    {
        // Every event here forwards to mInterface instead of keeping its own delegate list, so a
        // handler added before InitialiseInterface has run would fail rather than be queued.
        add { mInterface.FindByEmailSucceeded += value; }
        remove { mInterface.FindByEmailSucceeded -= value; }
    }

    /// <summary>
    /// Triggered when find by email fails.
    /// </summary>
    public event CalletorClient.EventHandlerError FindByEmailFailed
    {
        add { mInterface.FindByEmailFailed += value; }
        remove { mInterface.FindByEmailFailed -= value; }
    }

    /// <summary>
    /// Triggered when the list request for pending friendships returns successfully.
    /// </summary>
    public event CalletorClient.EventHandlerFriendsList FriendListPendingRequestsSucceeded
    {
        add { mInterface.FriendListPendingRequestsSucceeded += value; }
        remove { mInterface.FriendListPendingRequestsSucceeded -= value; }
    }

    /// <summary>
    /// Triggered when the list request for pending friendships fails.
    /// </summary>
    public event CalletorClient.EventHandlerError FriendListPendingRequestsFailed
    {
        add { mInterface.FriendListPendingRequestsFailed += value; }
        remove { mInterface.FriendListPendingRequestsFailed -= value; }
    }

    /// <summary>
    /// Triggered when the list request for friendship requests returns successfully.
    /// </summary>
    public event CalletorClient.EventHandlerFriendsList FriendListRequestsSucceeded
    {
        add { mInterface.FriendListRequestsSucceeded += value; }
        remove { mInterface.FriendListRequestsSucceeded -= value; }
    }

    /// <summary>
    /// Triggered when the list request for friendship requests fails.
    /// </summary>
    public event CalletorClient.EventHandlerError FriendListRequestsFailed
    {
        add { mInterface.FriendListRequestsFailed += value; }
        remove { mInterface.FriendListRequestsFailed -= value; }
    }

    /// <summary>
    /// Triggered when the friends list is successfully loaded from the server.
    /// </summary>
    public event FriendListEventHandler FriendListSucceeded
    {
        // The handler type is declared on this class while the others come from CalletorClient or
        // EventHandler, so subscribers must match FriendListEventHandler and receive
        // EventArgsFindUsers.
        add { mInterface.FriendListSucceeded += value; }
        remove { mInterface.FriendListSucceeded -= value; }
    }

    /// <summary>
    /// Triggered if the Get Friends List call fails.
    /// </summary>
    public event EventHandler<EventArgsWebError> FriendListFail
    {
        add { mInterface.FriendListFail += value; }
        remove { mInterface.FriendListFail -= value; }
    }

    /// <summary>
    /// Triggered when a call to Find By FB Id succeeds.
    /// </summary>
    public event CalletorClient.EventHandlerFindUser FindByFacebookIdSucceeded
    {
        add { mInterface.FindByFacebookIdSucceeded += value; }
        remove { mInterface.FindByFacebookIdSucceeded -= value; }
    }

    /// <summary>
    /// Triggered when a call to Find By FB Id fails.
    /// </summary>
    public event EventHandler<EventArgsWebError> FindByFacebookIdFailed
    {
        add { mInterface.FindByFacebookIdFailed += value; }
        remove { mInterface.FindByFacebookIdFailed -= value; }
    }

    /// <summary>
    /// Triggered when a call to AddFriend succeeds.
    /// </summary>
    public event EventHandler<EventArgs> FriendAdded
    {
        add { mInterface.FriendAdded += value; }
        remove { mInterface.FriendAdded -= value; }
    }

    /// <summary>
    /// Triggered when a call to AddFriend fails.
    /// </summary>
    public event EventHandler<EventArgsWebError> FriendAddingFail
    {
        add { mInterface.FriendAddingFail += value; }
        remove { mInterface.FriendAddingFail -= value; }
    }

    /// <summary>
    /// Triggered when a call to RemoveFriend succeeds.
    /// </summary>
    public event EventHandler<EventArgs> FriendRemoved
    {
        add { mInterface.FriendRemoved += value; }
        remove { mInterface.FriendRemoved -= value; }
    }

    /// <summary>
    /// Triggered when a call to RemoveFriend fails.
    /// </summary>
    public event EventHandler<EventArgsWebError> FriendRemoveFail
    {
        add { mInterface.FriendRemoveFail += value; }
        remove { mInterface.FriendRemoveFail -= value; }
    }

    /// <summary>
    /// Triggered when a call to BlockFriend succeeds.
    /// </summary>
    public event EventHandler<EventArgs> FriendBlocked
    {
        add { mInterface.FriendBlocked += value; }
        remove { mInterface.FriendBlocked -= value; }
    }

    /// <summary>
    /// Triggered when a call to BlockFriend fails.
    /// </summary>
    public event EventHandler<EventArgsWebError> FriendBlockFail
    {
        add { mInterface.FriendBlockFail += value; }
        remove { mInterface.FriendBlockFail -= value; }
    }

    /// <summary>
    /// Triggered when a call to ConfirmFriend succeeds.
    /// </summary>
    public event EventHandler<EventArgs> FriendConfirmed
    {
        add { mInterface.FriendConfirmed += value; }
        remove { mInterface.FriendConfirmed -= value; }
    }

    /// <summary>
    /// Triggered when a call to ConfirmFriend fails.
    /// </summary>
    public event EventHandler<EventArgsWebError> FriendConfirmationFail
    {
        add { mInterface.FriendConfirmationFail += value; }
        remove { mInterface.FriendConfirmationFail -= value; }
    }

    /// <summary>
    /// Triggered when the query FoundUserByCalletorId has succeeded
    /// </summary>
    public event CalletorClient.EventHandlerFindUsers FoundUserByCalletorId
    {
        add { mInterface.FoundUserByCalletorId += value; }
        remove { mInterface.FoundUserByCalletorId -= value; }
    }

    /// <summary>
    /// Raised when a lookup by user name fails; the success side arrives through
    /// FoundUserByCalletorId, since FindUserIdByUserName calls RequestCalletorId.
    /// </summary>
    public event EventHandler<EventArgsWebError> FriendFindByUserNameFail
    {
        add { mInterface.FriendFindByUserNameFail += value; }
        remove { mInterface.FriendFindByUserNameFail -= value; }
    }

    #endregion

    #region Getters

    /// <summary>
    /// Gets the Singleton instance of this manager.
    /// </summary>
    public static FriendsManager Get
    {
        get { return mInstance; }
    }

    #endregion

    /// <summary>
    /// base.Awake runs before the singleton check, so a duplicate still runs the CalletorBehaviour
    /// setup before it is destroyed.
    /// </summary>
    protected override void Awake()
    {
        Debug.Log("FriendsManager.Awake()");
        base.Awake();
        // Accepting mInstance == this lets a repeated Awake on the same object keep its place, but
        // it then builds a new ComboFriends and drops the old one.
        if (mInstance == null
            || mInstance == this)
        {
            // Keeps the manager, and with it mInterface and every subscription made through it,
            // alive across scene loads.
            DontDestroyOnLoad(this);
            mInstance = this;
            InitialiseInterface();
        }
        else
        {
            Debug.Log("FriendsManager - we were instantiating a second copy of FriendsManager, so destroying this instance");
            // The whole GameObject goes, not just this component, so anything else on a
            // duplicate's object is lost too; mInterface stays null on it.
            DestroyImmediate(gameObject, true);
        }
    }

    void Start()
    {
        // Hooking up happens in Start, after Awake, so requests sent from another Awake in the
        // same frame can run before the interface is attached to its events.
        mInterface.AttachToEvents();
    }

    void OnDisable()
    {
        // Only the live singleton detaches; a duplicate has no interface and was never attached.
        // Re-enabling does not attach again, because Start runs once per component.
        if (mInstance == this)
        {
            mInterface.DetachFromEvents();
        }
    }

    /// <summary>
    /// Imports all friends from the user's facebook account into their friends list.
    /// </summary>
    /// <param name="facebookId">Facebook identifier.</param>
    public void ImportFromFacebook(string facebookId)
    {
        mInterface.ImportFromFacebook(facebookId);
    }

    /// <summary>
    /// Sends an add friend request to the server.
    /// </summary>
    /// <param name="friendId">Friend identifier.</param>
    public void AddFriend(string friendId)
    {
        mInterface.AddFriend(friendId);
    }

    /// <summary>
    /// Sends a remove friend request to the server.
    /// </summary>
    /// <param name="friendId">Friend identifier.</param>
    public void RemoveFriend(string friendId)
    {
        mInterface.RemoveFriend(friendId);
    }

    /// <summary>
    /// Sends a block friend request to the server.
    /// </summary>
    /// <param name="friendId">Friend identifier.</param>
    public void BlockFriend(string friendId)
    {
        mInterface.BlockFriend(friendId);
    }

    /// <summary>
    /// Sends a confirm friend request to the server.
    /// </summary>
    /// <param name="friendId">Friend identifier.</param>
    public void ConfirmFriend(string friendId)
    {
        mInterface.ConfirmFriend(friendId);
    }

    /// <summary>
    /// Gets a list of all friends of the current user from the server.
    /// </summary>
    public void ListFriends()
    {
        mInterface.ListFriends();
    }

    /// <summary>
    /// Gets a list of matching users by user name from the server.
    /// </summary>
    /// <param name="userName">User name.</param>
    public void FindUserIdByUserName(string userName)
    {
        // Name lookups go through the account id request, so results arrive on
        // FoundUserByCalletorId and failures on FriendFindByUserNameFail.
        mInterface.RequestCalletorId(userName);
    }

    /// <summary>
    /// Gets a list of matching users by email from the server.
    /// </summary>
    /// <param name="email">Email address.</param>
    public void FindUserIdByEmail(string email)
    {
        mInterface.RequestFindByEmail(email);
    }

    /// <summary>
    /// Sends the friend list request for all of the current users friends from the server.
    /// </summary>
    public void SendFriendListRequests()
    {
        mInterface.SendFriendListRequests();
    }

    /// <summary>
    /// Sends the friend list request for all pending friend requests of the current user from the server.
    /// </summary>
    public void SendFriendListPendingRequest()
    {
        mInterface.SendFriendListPendingRequest();
    }

    // Create an interface object according the platform configuration
    private void InitialiseInterface()
    {
        // Always ComboFriends here, whatever the platform; unlike SocialManager there is no
        // on-device check.
        mInterface = new ComboFriends();
    }
}
