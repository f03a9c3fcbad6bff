/*
 * A container for news items whose NewsList getter never returns null.
 */
using System.Collections.Generic;

public class HakitsuNewsCollection
{
	private List<HakitsuNewsItem> mNewsList;
	
	public HakitsuNewsCollection()
	{
		mNewsList = new List<HakitsuNewsItem>();
	}
	
	public List<HakitsuNewsItem> NewsList
	{
		get
		{
			// Recreates the list if it has become null.
			if(mNewsList == null)
			{
				mNewsList = new List<HakitsuNewsItem>();
			}
			return mNewsList;
		}
	}
}
