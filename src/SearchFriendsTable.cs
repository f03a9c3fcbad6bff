/*
 * Builds the rows for friend search results. Each lookup result from FriendsMenuManager is added
 * to mUserFriends, and every addition asks FriendsManager for the pending friend request list.
 * When that list arrives, the existing rows are destroyed and one row per stored user is made from
 * the FriendRequest prefab, marked as already requested when its CalletorId appears in the pending
 * list. ClearUserFriends has to run before a new search, otherwise earlier results stay in the
 * list. Rows are destroyed on enable and disable, and the table is repositioned every frame.
 */
using P31RestKit;
using System.Collections.Generic;
using UnityEngine;

public class SearchFriendsTable : CalletorBehaviour
{
    #region Local Member Variables
    private UITable mUITable;
    /// <summary>
    /// The row GameObjects this table has created. ClearList destroys them.
    /// </summary>
    private List<GameObject> mFriends = new List<GameObject>();
    private Object mFriendPrefabResource;
    private readonly string mFriendRequestPrefabName = "FriendsMenu/FriendRequest";
    /// <summary>
    /// Accumulated search users. ClearList does not touch this list and only ClearUserFriends
    /// empties it, so users survive each rebuild of the rows.
    /// </summary>
    private List<User> mUserFriends = new List<User>();
    #endregion

    protected override void Awake()
    {
        base.Awake();

        mUITable = gameObject.GetComponentInChildren<UITable>();
    }

    // Use this for initialization
    private void Start()
    {
        // Loaded in Start, and both row builders instantiate this object.
        mFriendPrefabResource = Resources.Load(mFriendRequestPrefabName);
    }

    // Update is called once per frame
    private void Update()
    {
        Reposition();
    }

    private void OnEnable()
    {
        ClearList();
    }

    private void OnDisable()
    {
        ClearList();
    }

    #region Scenario Functions
    public void ClearUserFriends()
    {
        mUserFriends.Clear();
    }

    public void UpdateFriendsListByEmail(User userByEmail)
    {
        if (userByEmail != null)
            mUserFriends.Add(userByEmail);

        InstantiateFriends();
    }

    public void UpdateFriendsListByCalletorId(List<User> users)
    {
        if (users != null)
        {
            foreach (User user in users)
            {
                mUserFriends.Add(user);
            }
        }

        InstantiateFriends();
    }

    private void InstantiateFriends()
    {
        // The handlers are attached before the request is sent, so a reply raised during the send
        // call is still caught.
        FriendsManager.Get.FriendListPendingRequestsSucceeded += HandleFriendsManagerGetFriendListPendingRequestsSucceeded;
        FriendsManager.Get.FriendListPendingRequestsFailed += HandleFriendsManagerGetFriendListPendingRequestsFailed;

        FriendsManager.Get.SendFriendListPendingRequest();
    }

    private void HandleFriendsManagerGetFriendListPendingRequestsFailed(object sender, EventArgsWebError e)
    {
        FriendsManager.Get.FriendListPendingRequestsSucceeded -= HandleFriendsManagerGetFriendListPendingRequestsSucceeded;
        FriendsManager.Get.FriendListPendingRequestsFailed -= HandleFriendsManagerGetFriendListPendingRequestsFailed;

        // Failure only detaches and logs. Existing rows and stored users stay as they were.
        Debug.Log("HandleFriendsManagerGetFriendListPendingRequestsFailed");
    }

    private void HandleFriendsManagerGetFriendListPendingRequestsSucceeded(object sender, EventArgsFriendsList e)
    {
        FriendsManager.Get.FriendListPendingRequestsSucceeded -= HandleFriendsManagerGetFriendListPendingRequestsSucceeded;
        FriendsManager.Get.FriendListPendingRequestsFailed -= HandleFriendsManagerGetFriendListPendingRequestsFailed;
        // Rows are rebuilt from scratch each time, from every stored user.
        ClearList();
        bool alreadyRequested;
        // For example, users A (id 1) and B (id 2) with pending list [2] give A a FriendRequest
        // row and B a FriendAlreadyRequested row.
        foreach (User userToAdd in mUserFriends)
        {
            alreadyRequested = false;
            foreach (User requestedUser in e.Friends)
            {
                // Matched by CalletorId only; a match in the pending list gives the
                // already-requested row.
                if (requestedUser.CalletorId != userToAdd.CalletorId)
                {
                    continue;
                }

                alreadyRequested = true;
                break;
            }

            if (alreadyRequested)
            {
                InstantiateFriendAlreadyRequested(userToAdd);
            }
            else
            {
                InstantiateFriend(userToAdd);
            }
        }

        Reposition();
    }

    private void Reposition()
    {
        mUITable.Reposition();
    }

    private void ClearList()
    {
        foreach (GameObject friend in mFriends)
        {
            Destroy(friend);
        }

        mFriends.Clear();

        UIPanel panel = GetComponentInChildren<UIPanel>();

        if (panel == null)
            return;

        // Puts the scroll panel back to a fixed starting position and clip region each time the
        // rows are cleared.
        panel.transform.localPosition = new Vector3(panel.transform.localPosition.x, 12.0f, 0.0f);
        panel.clipRange = new Vector4(0.0f, -270, 700, 550);
    }

    private void InstantiateFriend(User user)
    {
        GameObject friend = (GameObject)Instantiate(mFriendPrefabResource);
        friend.transform.parent = mUITable.transform;
        friend.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        friend.transform.localPosition = Vector3.zero;
        friend.gameObject.name = "FriendRequest";

        FriendRequestUI session = friend.GetComponent<FriendRequestUI>();
        session.Initialise(user);

        mFriends.Add(friend);
    }

    /// <summary>
    /// Uses the same prefab as InstantiateFriend but a different object name and the
    /// already-requested setup on FriendRequestUI.
    /// </summary>
    private void InstantiateFriendAlreadyRequested(User user)
    {
        GameObject friend = (GameObject)Instantiate(mFriendPrefabResource);
        friend.transform.parent = mUITable.transform;
        friend.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        friend.transform.localPosition = Vector3.zero;
        friend.gameObject.name = "FriendAlreadyRequested";

        FriendRequestUI session = friend.GetComponent<FriendRequestUI>();
        session.InitialiseFriendAlreadyRequested(user);

        mFriends.Add(friend);
    }
    #endregion
}
