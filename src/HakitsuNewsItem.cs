/*
 * A data record for one news entry. The four-argument constructor leaves Icon null.
 */
using System;

public class HakitsuNewsItem
{
	public HakitsuNewsItem()
	{
	}
	
	public HakitsuNewsItem(String title, String bodyText, String date)
	{
		this.Title = title;
		this.BodyText = bodyText;
		this.Icon = null;
		this.Date = date;
	}
	
	public String Title { get; set; }
	
	public String BodyText { get; set; }	
	
	public String Icon { get; set; }
	
	public String Date { get; set; }
}
