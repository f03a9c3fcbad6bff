/*
 * Carries one achievement from a report reply; it starts as a new Achievement, so the property is
 * non-null unless set to null.
 */
using P31RestKit;
using P31RestKit.Web;

public class AchievementsReportResponse : WebResponse
{
	#region Private Properties
	private Achievement mAchievement = new Achievement();
	#endregion

	public AchievementsReportResponse()
	{
	}
	#region Public Properties
	public Achievement Achievement
	{
		get { return mAchievement; }
		set { mAchievement = value; }
	}
	#endregion
}
