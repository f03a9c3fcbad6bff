/*
 * Switches the friends menu to this button's screen type; for SelectFriends it also clears the
 * list and relists friends and pending requests.
 */
using UnityEngine;

public class FriendsMenuButton : CalletorBehaviour
{
    public FriendsMenuManager.FriendsScreenType CurrentFriendsLoginScreenType;

    void OnClick()
    {
        FriendsMenuManager.Get.ChangeFriendsMenuTo(CurrentFriendsLoginScreenType);

        if (CurrentFriendsLoginScreenType == FriendsMenuManager.FriendsScreenType.SelectFriends)
        {
            FriendsMenuManager.Get.ClearFriendList();
            FriendsMenuManager.Get.ListFriends();
            FriendsMenuManager.Get.ListFriendsRequests();
        }
    }
}
