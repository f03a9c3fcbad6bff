/*
 * Sends a friend request for the id set through FriendId and shows the outcome. OnClick calls
 * FriendsManager.Get.AddFriend and then attaches the added and failed handlers. Success switches
 * the button to its requested state, failure shows a localized error box, and both outcomes detach
 * the handlers. The SetButtonTo methods set the label from a text id and toggle clickability; the
 * friend and requested states also hide the icon and background and turn the label yellow.
 */
using System;
using UnityEngine;

public class FriendRequestButton : CalletorBehaviour
{
    private UISprite mBackground;
    private UILabel mButtonLabel;
    private UIButton mButton;
    private UISprite mIcon;

    /// <summary>
    /// OnClick ignores clicks while this is null or empty, so a button whose FriendId was never set
    /// sends nothing.
    /// </summary>
    private string mFriendId = string.Empty;

    /// <summary>
    /// These are text ids passed to TextManager.Get.RequestText, not the text that is shown.
    /// </summary>
    private readonly string mSendFriendRequestText = "FRIENDS_SEND_REQUEST";
    private readonly string mIsAreadyRequestedText = "FRIENDS_AREADY_REQUESTED";
    private readonly string mIsAFriend = "FRIENDS_IS_ALREADY_A_FRIEND";

    private readonly string mWEB_ERROR_HTTP = "WEB_ERROR_HTTP";
    private readonly string mWEB_ERROR_CONNECT_TO_INTERNET = "WEB_ERROR_CONNECT_TO_INTERNET";

    /// <summary>
    /// OnClick checks this first; the friend and requested states clear it at the same time as they
    /// disable the UIButton.
    /// </summary>
    private bool mIsClickable = true;

    public string FriendId { set { mFriendId = value; } }

    protected override void Awake()
    {
        base.Awake();

        mButtonLabel = this.GetComponentInChildren<UILabel>();
        mButton = this.gameObject.GetComponent<UIButton>();

        mBackground = base.transform.FindChild("Background").GetComponent<UISprite>();
        mIcon = base.transform.FindChild("Icon").GetComponent<UISprite>();
    }

    void Start()
    {

    }

    void Update()
    {

    }

    void OnClick()
    {
        if (!mIsClickable)
        {
            return;
        }

        if (string.IsNullOrEmpty(mFriendId))
        {
            return;
        }

        FriendsManager.Get.AddFriend(mFriendId);

        this.Subscribe();
    }

    public void SetButtonToDefault()
    {
        // Only the text, clickability and the UIButton are set here; label color, icon and
        // background keep whatever an earlier state left.
        mButtonLabel.text = TextManager.Get.RequestText(mSendFriendRequestText);
        mIsClickable = true;
        mButton.enabled = true;
    }

    public void SetButtonToFriend()
    {
        mButtonLabel.text = TextManager.Get.RequestText(mIsAFriend);
        mButtonLabel.color = Color.yellow;
        mIcon.gameObject.SetActive(false);

        mIsClickable = false;
        mButton.enabled = false;

        mBackground.gameObject.SetActive(false);
    }

    public void SetButtonToRequested()
    {
        mButtonLabel.text = TextManager.Get.RequestText(mIsAreadyRequestedText);
        mButtonLabel.color = Color.yellow;
        mIcon.gameObject.SetActive(false);

        mIsClickable = false;
        mButton.enabled = false;

        mBackground.gameObject.SetActive(false);

    }

    void HandleEventHandlersuccess(object sender, EventArgs e)
    {
        this.SetButtonToRequested();
        this.Unsubscribe();
    }

    void HandleEventHandlerfail(object sender, EventArgsWebError e)
    {
        WebError webError = e.ErrorId;

        // WebError.Http shows the connect-to-internet text, and every other error shows the HTTP
        // error text.
        if (webError == WebError.Http)
        {
            MessageBox.Show(
               TextManager.Get.RequestText(mWEB_ERROR_CONNECT_TO_INTERNET),
                 true,
                false,
                 Vector3.zero,
                 MessageBox.Anchor.Center,
                 600,
                 180);
        }
        else
        {
            MessageBox.Show(
              TextManager.Get.RequestText(mWEB_ERROR_HTTP),
                true,
               false,
                Vector3.zero,
                MessageBox.Anchor.Center,
                600,
                180);
        }

        // A failure leaves mIsClickable set, so the player can click again, which subscribes a
        // fresh handler pair.
        this.Unsubscribe();
    }

    private void Subscribe()
    {
        FriendsManager.Get.FriendAdded += HandleEventHandlersuccess;
        FriendsManager.Get.FriendAddingFail += HandleEventHandlerfail;
    }

    private void Unsubscribe()
    {
        FriendsManager.Get.FriendAdded -= HandleEventHandlersuccess;
        FriendsManager.Get.FriendAddingFail -= HandleEventHandlerfail;
    }
}
