/*
 * Keeps the User read from a find response when built, not the response itself.
 */
using System;

public class EventArgsFindUser : EventArgs
{
    private User mUser;

    public EventArgsFindUser(FindUserResponse response)
    {
        mUser = response.User;
    }

    public User User
    {
        get { return mUser; }
    }
}
