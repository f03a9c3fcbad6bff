/*
 * Lists the player's friends and incoming friend requests as rows under a UITable, using the
 * Friend prefab for friends and the AcceptFriendRequest prefab for requests. FriendsMenuManager
 * fills it through InitialiseFriendList and InitialiseFriendRequestList. Both only add rows, so
 * rows from both calls share one table until ClearList runs, which also happens on enable and
 * disable. Every frame the table is repositioned and the panel's local x is pinned to a fixed
 * value.
 */
using P31RestKit;
using System.Collections.Generic;
using UnityEngine;

public class SelectFriendsTable : CalletorBehaviour
{
    #region Local Member Variables

    private UITable mUITable;
    private Object mFriendPrefabResource;
    private Object mFriendRequestedPrefabResource;
    private List<GameObject> mFriends = new List<GameObject>();
    /// <summary>
    /// Cached in Awake, so a UIPanel child must exist by then.
    /// </summary>
    private Transform mPanel;
    private readonly string mFriendRequestedPrefabName = "FriendsMenu/AcceptFriendRequest";
    private readonly string mFriendPrefabName = "FriendsMenu/Friend";

    private readonly float mPanelTransformX = 310.0f;

    #endregion

    protected override void Awake()
    {
        base.Awake();

        mUITable = gameObject.GetComponentInChildren<UITable>();
        mPanel = GetComponentInChildren<UIPanel>().transform;
    }

    // Use this for initialization
    private void Start()
    {
        mFriendRequestedPrefabResource = Resources.Load(mFriendRequestedPrefabName);
        mFriendPrefabResource = Resources.Load(mFriendPrefabName);
    }

    private void OnEnable()
    {
        ClearList();
    }

    private void OnDisable()
    {
        ClearList();
    }

    // Update is called once per frame
    private void Update()
    {
        RepositionTable();
        // Only x is overwritten, and y and z are kept, so ClearList's y reset still holds.
        mPanel.localPosition = new Vector3(mPanelTransformX, mPanel.localPosition.y, mPanel.localPosition.z);
    }

    #region Scenario Functions

    public void InitialiseFriendList(List<User> friends)
    {
        // Rows are appended in list order, and the reposition below lays them out.
        foreach (User user in friends)
        {
            InstantiateFriend(user);
        }

        RepositionTable();
    }

    private void RepositionTable()
    {
        mUITable.Reposition();
    }

    public void InitialiseFriendRequestList(List<User> requests)
    {
        foreach (User user in requests)
        {
            InstantiateFriendRequested(user);
        }

        RepositionTable();
    }

    public void ClearList()
    {
        foreach (GameObject friend in mFriends)
        {
            Destroy(friend);
        }

        mFriends.Clear();

        UIPanel panel = GetComponentInChildren<UIPanel>();

        if (panel == null)
            return;

        // Resets y and the clip region. x is left alone because Update pins it.
        panel.transform.localPosition = new Vector3(panel.transform.localPosition.x, 0.0f, 0.0f);
        panel.clipRange = new Vector4(18, 0, 700, 700);
    }

    private void InstantiateFriend(User user)
    {

        GameObject friend = (GameObject)Instantiate(mFriendPrefabResource);
        friend.transform.parent = mUITable.transform;
        friend.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        friend.transform.localPosition = Vector3.zero;
        // The row is named after the user, so the user "bob" gives "Friendbob".
        friend.gameObject.name = "Friend" + user.Username;

        FriendRequestedUI session = friend.GetComponent<FriendRequestedUI>();
        session.Initialise(user);

        mFriends.Add(friend);

    }

    private void InstantiateFriendRequested(User user)
    {
        GameObject friend = (GameObject)Instantiate(mFriendRequestedPrefabResource);
        friend.transform.parent = mUITable.transform;
        friend.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        friend.transform.localPosition = Vector3.zero;
        friend.gameObject.name = "AcceptFriendRequest" + user.Username;

        // Both kinds of row are set up through FriendRequestedUI with the same Initialise call.
        FriendRequestedUI session = friend.GetComponent<FriendRequestedUI>();
        session.Initialise(user);

        mFriends.Add(friend);
    }

    #endregion
}
