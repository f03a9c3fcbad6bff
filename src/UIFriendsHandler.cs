/*
 * Inspector-driven singleton. Its GetList, RemoveFriendId and AddFriendId checkboxes each call
 * ListFriends, RemoveFriend or AddFriend once on the next frame and then reset themselves. The
 * event handlers report the results of friend add, remove, list and user name lookups from
 * FriendsManager in a centred MessageBox, with the error id and message on failure. Most handlers
 * also remove their own subscription together with its partner's.
 */
using P31RestKit;
using UnityEngine;

public class UIFriendsHandler : CalletorBehaviour
{
    #region Editor Exposed Variables

    [IgnoreValidationAttribute]
    public string FriendId;
    public bool GetList;
    public bool RemoveFriendId;
    public bool AddFriendId;

    #endregion

    #region Readonly & Static Variables
    private static UIFriendsHandler mInstance;

    public static UIFriendsHandler Get
    {
        get { return mInstance; }
    }
    #endregion

    protected override void Awake()
    {
        base.Awake();

        // The first instance is kept. A later copy destroys its whole GameObject at once, and the
        // return stops it from replacing mInstance.
        if (mInstance != null && mInstance != this)
        {
            Debug.Log("UIFriendsHandler - we were instantiating a second copy of FriendsManager, so destroying this instance");
            DestroyImmediate(gameObject, true);
            return;
        }

        mInstance = this;
    }

    public void Update()
    {
        // Each flag is reset before its action runs, so one tick of the checkbox fires once. All
        // three can fire in the same frame, in the order list, remove, add.
        if (GetList)
        {
            GetList = false;
            ListFriends();
            Debug.Log("Requesting Friend List");
        }

        if (RemoveFriendId)
        {
            RemoveFriendId = false;
            RemoveFriend();
            Debug.Log("Remove friend");
        }

        if (AddFriendId)
        {
            AddFriendId = false;
            AddFriend();
            Debug.Log("Add friend");
        }
    }

    #region Scenario Functions

    public void AddFriend()
    {

    }

    public void RemoveFriend()
    {
 
    }

    public void ListFriends()
    {
        
    }
    #endregion

    #region Scenario Callbacks

    public void AddFriend(string userName)
    {
 
    }
    public void RemoveFriend(string userName)
    {
 
    }
    #endregion

    #region Event Handlers

    private void WhenAddFriendUserNotFound(object sender, EventArgsWebError e)
    {
        // For example, error id 7 with message "x" shows "Finding user name failed", then "Error
        // Id - 7" and "Message -x" on separate lines.
        MessageBox.Show(

            string.Format( 
                            "Finding user name failed \n Error Id - {0}\nMessage -{1}", 
                            e.ErrorId, 
                            e.ErrorMessage),
            true,
            false,
            new Vector3(0, 0, 0),
            MessageBox.Anchor.Center,
            600, 180);

        UnsubscribeFriendAdd_UserSearchEvents();
    }
    private void WhenFriendUserNameFound(object sender, EventArgsFindUsers e)
    {
        UnsubscribeFriendAdd_UserSearchEvents();
    }

    private void UnsubscribeFriendAdd_UserSearchEvents()
    {
        // Both search events are removed together, so a later lookup does not reach these
        // handlers.
        FriendsManager.Get.FoundUserByCalletorId -= WhenFriendUserNameFound;
        FriendsManager.Get.FriendFindByUserNameFail -= WhenAddFriendUserNotFound;
    }

    private void HandleFriendAddingFail(object sender, EventArgsWebError e)
    {
        MessageBox.Show(

                    string.Format(
                                    "Friend adding failed \n Error Id - {0}\nMessage -{1}",
                                    e.ErrorId,
                                    e.ErrorMessage),
                    true,
                    false,
                    new Vector3(0, 0, 0),
                    MessageBox.Anchor.Center,
                    600, 180);

        // The add success and failure handlers are removed as a pair, whichever of them runs.
        FriendsManager.Get.FriendAdded -= HandleFriendAdded;
        FriendsManager.Get.FriendAddingFail -= HandleFriendAddingFail;
    }
    private void HandleFriendAdded(object sender, System.EventArgs e)
    {
        MessageBox.Show(
                    "Friend Added",
                    true,
                    false,
                    new Vector3(0, 0, 0),
                    MessageBox.Anchor.Center,
                    600, 180);

        FriendsManager.Get.FriendAdded -= HandleFriendAdded;
        FriendsManager.Get.FriendAddingFail -= HandleFriendAddingFail;
    }

    private void WhenRemoveFriendUserNotFound(object sender, EventArgsWebError e)
    {
        MessageBox.Show(

            string.Format( 
                            "Finding user name failed \n Error Id - {0}\nMessage -{1}", 
                            e.ErrorId, 
                            e.ErrorMessage),
            true,
            false,
            new Vector3(0, 0, 0),
            MessageBox.Anchor.Center,
            600, 180);
    }

    private void WhenRemoveFriendUserNameFound(object sender, EventArgsFindUsers e)
    {
        
    }

    private void UnsubscribeFriendRemove_UserSearchEvents()
    {
        FriendsManager.Get.FoundUserByCalletorId -= WhenRemoveFriendUserNameFound;
        FriendsManager.Get.FriendFindByUserNameFail -= WhenRemoveFriendUserNotFound;
    }

    private void HandleFriendRemoveFail(object sender, EventArgsWebError e)
    {
        MessageBox.Show(

                    string.Format(
                                    "Friend Removing failed \n Error Id - {0}\nMessage -{1}",
                                    e.ErrorId,
                                    e.ErrorMessage),
                    true,
                    false,
                    new Vector3(0, 0, 0),
                    MessageBox.Anchor.Center,
                    600, 180);

        FriendsManager.Get.FriendRemoved -= HandleFriendRemove;
        FriendsManager.Get.FriendRemoveFail -= HandleFriendRemoveFail;
    }
    private void HandleFriendRemove(object sender, System.EventArgs e)
    {
        MessageBox.Show(
                    "Friend Removed",
                    true,
                    false,
                    new Vector3(0, 0, 0),
                    MessageBox.Anchor.Center,
                    600, 180);

        // FriendId is cleared only on success, before the pair of remove handlers is detached.
        FriendId = string.Empty;
        FriendsManager.Get.FriendRemoved -= HandleFriendRemove;
        FriendsManager.Get.FriendRemoveFail -= HandleFriendRemoveFail;
    }

    private void HandleFriendsListFail(object sender, EventArgsWebError e)
    {
        MessageBox.Show(

                    string.Format(
                                    "Friend Listing failed \n Error Id - {0}\nMessage -{1}",
                                    e.ErrorId,
                                    e.ErrorMessage),
                    true,
                    false,
                    new Vector3(0, 0, 0),
                    MessageBox.Anchor.Center,
                    600, 180);

        FriendsManager.Get.FriendListSucceeded -= HandleFriendsListSuccess;
        FriendsManager.Get.FriendListFail -= HandleFriendsListFail;
    }
    private void HandleFriendsListSuccess(object sender, EventArgsFindUsers e)
    {
        // Each name is prefixed with two spaces, so "ann" and "bob" give "  ann  bob" after the
        // header line. An empty list shows the header alone.
        string userList = string.Empty;
        foreach (User user in e.List)
        {
            userList += "  " + user.Username;
        }

        MessageBox.Show(
                    "Friend Listing Success \n" + userList,
                    true,
                    false,
                    new Vector3(0, 0, 0),
                    MessageBox.Anchor.Center,
                    600, 180);

        FriendsManager.Get.FriendListSucceeded -= HandleFriendsListSuccess;
        FriendsManager.Get.FriendListFail -= HandleFriendsListFail;
    }
    #endregion
}
