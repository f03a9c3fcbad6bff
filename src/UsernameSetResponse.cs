/*
 * Reply to a username change, carrying a Username value.
 */
using P31RestKit;
using P31RestKit.Web;

public class UsernameSetResponse : WebResponse
{	
	public UsernameSetResponse()
	{
	}
	#region Public Properties
	public string Username { get; set; }
    #endregion
}
