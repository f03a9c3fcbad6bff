/*
 * Holds the achievement list parsed from an achievements-load reply; the list starts empty, so it
 * is non-null until the setter assigns null.
 */
using System.Collections.Generic;
using P31RestKit;
using P31RestKit.Web;

public class AchievementsLoadResponse : WebResponse
{
	#region Private Properties
	private List<Achievement> mList = new List<Achievement>();
	#endregion

	public AchievementsLoadResponse()
	{
	}
	#region Public Properties
	public List<Achievement> List
	{
		get { return mList; }
		set { mList = value; }
	}
	#endregion
}
