/*
 * Holds the find-then-import steps of a friend import on CalletorClient.Get. A find success turns
 * the returned users into CalletorId values and sends an import request. An import success clears
 * the friends menu and lists the friends and friend requests again. Each success or failure
 * handler detaches both handlers of its own pair, so each reply is handled once.
 */
using System.Collections.Generic;

public class FriendGCImport
{
    public static void ImportFriends()
    {
    }

    static void HandleFriendsFindFailed(object sender, EventArgsWebError e)
    {
        CalletorClient.Get.FriendsFindSucceeded -= HandleFriendsFindSucceeded;
        CalletorClient.Get.FriendsFindFailed -= HandleFriendsFindFailed;
    }

    static void HandleFriendsFindSucceeded(object sender, EventArgsFriendsList e)
    {
        CalletorClient.Get.FriendsFindSucceeded -= HandleFriendsFindSucceeded;
        CalletorClient.Get.FriendsFindFailed -= HandleFriendsFindFailed;

        List<string> friends = new List<string>();

        foreach (User friend in e.Friends)
        {
            friends.Add(friend.CalletorId);
        }

        // With no matched users, no import request is sent and the menu is not refreshed.
        if (friends.Count > 0)
        {
            CalletorClient.Get.SendFriendsImport(friends);
            CalletorClient.Get.FriendsImportSucceeded += HandleFriendsImportSucceeded;
            CalletorClient.Get.FriendsImportFailed += HandleFriendsImportFailed;
        }
    }

    static void HandleFriendsImportFailed(object sender, EventArgsWebError e)
    {
        CalletorClient.Get.FriendsImportSucceeded -= HandleFriendsImportSucceeded;
        CalletorClient.Get.FriendsImportFailed -= HandleFriendsImportFailed;
    }

    static void HandleFriendsImportSucceeded(object sender, System.EventArgs e)
    {
        CalletorClient.Get.FriendsImportSucceeded -= HandleFriendsImportSucceeded;
        CalletorClient.Get.FriendsImportFailed -= HandleFriendsImportFailed;

        FriendsMenuManager.Get.ClearFriendList();
        FriendsMenuManager.Get.ListFriends();
        FriendsMenuManager.Get.ListFriendsRequests();
    }
}
