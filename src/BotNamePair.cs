/*
 * Holds a first and last name and prints them joined by a single space.
 */
using System;

public class BotNamePair
{    
	public string FirstName;
	public string LastName;

    public BotNamePair( string fName, string lName )
    {
		this.FirstName = fName;
		this.LastName = lName; 
	}
	
	public BotNamePair(string fullName )
	{ 
		string [] splited = fullName.Split(' ');
		
		// Only a split into exactly two parts sets the names, so "Ada" or "A B C" leaves both
		// fields null.
		if(splited.Length ==2)
		{ 
			FirstName = splited[0];
			LastName = splited[1];
		}
	}
	
	
	public override string ToString()
	{
		return string.Format("{0} {1}", FirstName, LastName);
	}

}
