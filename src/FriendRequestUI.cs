/*
 * Fills a row with a user's name, login-type icon, avatar and friend request button state. Both
 * Initialise methods pass the user's CalletorId to the FriendRequestButton and request the avatar.
 * They differ only in starting the button in its default or its requested state, and a user who is
 * already a friend switches either one to the friend state. The avatar handler detaches itself
 * after the first download.
 */
using UnityEngine;

public class FriendRequestUI : FriendUI
{
    private FriendRequestButton mFriendRequestButton;

    private readonly string mFriendRequestButtonGameObjectName = "FriendRequestButton";

    protected override void Awake()
    {
        base.Awake();

        // FindChild returns null when the child is missing, and the chained GetComponent call then
        // throws, so the row needs a child with this exact name.
        mFriendRequestButton = base.gameObject.transform.FindChild(mFriendRequestButtonGameObjectName).GetComponent<FriendRequestButton>();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Initialise(User user)
    {
        mUser = user;
        mUserNameLabel.text = mUser.Username;

        ChangeLoginTypeSprite(user.LoginType);
        mFriendRequestButton.FriendId = mUser.CalletorId;

        // The default state is applied first so that the friend check below can override it.
        mFriendRequestButton.SetButtonToDefault();

        if (user.IsFriend)
        {
            mFriendRequestButton.SetButtonToFriend();
        }

        // The handler is attached before GetAvatar so it is in place when the download is started.
        mUser.AvatarDownloaded += HandleMUserAvatarDownloaded;
        mUser.GetAvatar();
    }

    public void InitialiseFriendAlreadyRequested(User user)
    {
        mUser = user;
        mUserNameLabel.text = mUser.Username;

        ChangeLoginTypeSprite(user.LoginType);
        mFriendRequestButton.FriendId = mUser.CalletorId;

        mFriendRequestButton.SetButtonToRequested();

        if (user.IsFriend)
        {
            mFriendRequestButton.SetButtonToFriend();
        }

        mUser.AvatarDownloaded += HandleMUserAvatarDownloaded;
        mUser.GetAvatar();
    }

    void HandleMUserAvatarDownloaded(object sender, AvatarEventArgs e)
    {
        mAvatarTexture.mainTexture = e.Avatar;
        mUser.AvatarDownloaded -= HandleMUserAvatarDownloaded;
    }
}
