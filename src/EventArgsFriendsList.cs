/*
 * Wraps the list from any friend-listing reply, sharing the same list object with that reply.
 */
using System;
using System.Collections.Generic;

public class EventArgsFriendsList : EventArgs
{
    private List<User> mFriends;

    public EventArgsFriendsList(List<User> friends)
    {
        mFriends = friends;
    }

    public List<User> Friends
    {
        get { return mFriends; }
    }
}
