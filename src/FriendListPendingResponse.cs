/*
 * Reply of friendListPending. List starts empty, so a reply with no users still gives handlers a
 * list unless deserialisation sets it to null.
 */
using System.Collections.Generic;

public class FriendListPendingResponse : WebResponse
{
    private List<User> mList = new List<User>();

    public FriendListPendingResponse()
        : base()
    {
        
    }
    
    public List<User> List
    {
        get { return mList; }
        set { mList = value; }
    }
}
