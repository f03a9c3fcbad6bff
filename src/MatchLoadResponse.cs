/*
 * Reply for loading a match; it holds the parsed Match object.
 */
using P31RestKit;
using P31RestKit.Web;



public class MatchLoadResponse : WebResponse
{
	public MatchLoadResponse()
	{
	}
	#region Public Properties
	public Match Match { get; set; }
	#endregion
}
