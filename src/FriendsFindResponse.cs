/*
 * Reply of friendsFind. List starts empty, so a reply with no matches still gives handlers a list
 * unless deserialisation sets it to null.
 */
using System.Collections.Generic;

public class FriendsFindResponse : WebResponse
{
    private List<User> mList = new List<User>();

    public FriendsFindResponse()
        : base()
    {

    }
    
    public List<User> List
    {
        get { return mList; }
        set { mList = value; }
    }
}
