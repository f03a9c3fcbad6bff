/*
 * Reply of findByUsername. List starts empty, so a reply without users yields an empty list unless
 * deserialisation sets it.
 */
using System.Collections.Generic;

public class FindByUsernameResponse : WebResponse
{
    private List<User> mUsers = new List<User>();

    public FindByUsernameResponse()
        : base()
    {
        
    }
    
    public List<User> List
    {
        get { return mUsers; }
        set { mUsers = value; }
    }
}
