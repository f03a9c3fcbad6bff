/*
 * Holds two lists of bot name strings; both start empty and each can be read or replaced whole
 * through its property.
 */
using System.Collections.Generic;

/// <summary>
/// holds the name pool for the bot
/// </summary>
public class BotNameData
{	   
	private List<string> mBotNameSet1;
	private List<string> mBotNameSet2;
	
	public BotNameData()
	{ 
		mBotNameSet1 = new List<string>();
		mBotNameSet2 = new List<string>();
	}
	
	public List<string> BotNameSet1
	{
		get {return mBotNameSet1; }
		set { mBotNameSet1 = value; }
	}
	
	public List<string> BotNameSet2
	{
		get {return mBotNameSet2; }
		set { mBotNameSet2 = value; }
	}
	
}
