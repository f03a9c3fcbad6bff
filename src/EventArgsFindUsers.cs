/*
 * Holds a username search's user list by reference. The constructor always replaces the initial
 * empty list, so a null argument stays null.
 */
using System;
using System.Collections.Generic;

public class EventArgsFindUsers : EventArgs
{
    private List<User> mUsers = new List<User>();

    public EventArgsFindUsers(List<User> users)
    {
        this.mUsers = users;
    }

    public List<User> List
    {
        get { return mUsers; }
        set { mUsers = value; }
    }
}
