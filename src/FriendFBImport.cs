/*
 * Imports the player's Facebook friends in three asynchronous steps. ImportFriends asks the Graph
 * API for the friend ids. ProcessData collects those ids and sends a find request to
 * CalletorClient.Get. HandleFriendsFindSucceeded sends the matched users' CalletorId values as an
 * import request, and HandleFriendsImportSucceeded rebuilds the friends menu. Each step attaches
 * its success and failure handlers right after sending its request, and whichever of the two runs
 * detaches both, so each reply is handled once.
 */
using System.Collections.Generic;

public class FriendFBImport
{
    /// <summary>
    /// Graph callback: the first argument is an error text, non-null on failure, and the second is
    /// the parsed response, read as a dictionary whose "data" entry is a list of per-friend
    /// dictionaries.
    /// </summary>
    static System.Action<string, object> ProcessData = (errorPostId, objPostId) =>
    {
        if (errorPostId != null)
        {
            UnityEngine.Debug.Log("Error requesting post_id: " + errorPostId);
            return;
        }

        List<string> friendIDs = new List<string>();

        var dict = objPostId as Dictionary<string, object>;
        var friendsData = dict["data"] as List<object>;

        // Every value in each friend dictionary is added as a string, so the id list grows by one
        // per key of each entry.
        foreach (object friend in friendsData)
        {
            UnityEngine.Debug.LogWarning(friend);
            Dictionary<string, object> friendData = friend as Dictionary<string, object>;

            if (friend != null)
            {
                // There should just be only one element; Id
                foreach (KeyValuePair<string, object> pair in friendData)
                {
                    UnityEngine.Debug.LogWarning(pair.Value);

                    friendIDs.Add(pair.Value.ToString());
                }
            }
        }

        // With no ids collected, no find request is sent and no handlers are attached, so the
        // chain ends here.
        if (friendIDs.Count > 0)
        {
            CalletorClient.Get.SendFriendsFindFacebook(friendIDs);
            CalletorClient.Get.FriendsFindSucceeded += HandleFriendsFindSucceeded;
            CalletorClient.Get.FriendsFindFailed += HandleFriendsFindFailed;
        }
    };

    public static void ImportFriends()
    {
        Facebook.instance.graphRequest("/me/friends?fields=id", ProcessData);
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

        // Only users the server matched are returned, and their CalletorId values, not their
        // Facebook ids, become the import list.
        foreach (User friend in e.Friends)
        {
            friends.Add(friend.CalletorId);
        }

        // If nothing matched, no import request goes out and the menu is not refreshed.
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
