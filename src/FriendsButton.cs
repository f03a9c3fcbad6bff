/*
 * A social button that routes a click by ButtonType to friend search, Facebook import or Game
 * Center import. It ignores further clicks for half a second after each click it accepts.
 */
using UnityEngine;

public class FriendsButton : SocialButton
{
    private bool mIsClickAvailable = true;

    protected override void Awake()
    {
        base.Awake();
    }

    void OnClick()
    {
        if (!mIsClickAvailable)
        {
            return;
        }

        mIsClickAvailable = false;

        // Invoke calls SetIsClickAvailable by name after 0.5 seconds, so a double tap inside that
        // window starts only one action.
        Invoke("SetIsClickAvailable", 0.5f);

        switch (ButtonType)
        {
            case SocialButtonType.SearchFriends:
                FriendsMenuManager.Get.SearchFriendByID();
                break;
            case SocialButtonType.AddFacebookFriend:
                FriendFBImport.ImportFriends();
                break;
            case SocialButtonType.AddGameCenterFriend:
                FriendGCImport.ImportFriends();
                break;
            default:
                break;
        }
    }

    void SetIsClickAvailable()
    {
        mIsClickAvailable = true;
    }
}
