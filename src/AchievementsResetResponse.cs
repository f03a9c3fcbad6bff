/*
 * Reply type for an achievements reset; it adds no fields of its own.
 */
using P31RestKit;
using P31RestKit.Web;

public class AchievementsResetResponse : WebResponse
{
	public AchievementsResetResponse()
	{
	}
}
