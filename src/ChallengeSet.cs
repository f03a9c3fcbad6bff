/*
 * Groups star ratings under a set name and a coding rank. The ratings list starts empty, and the
 * setter can replace it with any list, including null.
 */
using System.Collections.Generic;

public class ChallengeSet
{	
	private List<ChallengeStarRating> mRatings = new List<ChallengeStarRating>();

	public ChallengeSet()
	{
	}
	
	public ChallengeSet(string setName, CodingStyle codingRank)
	{
		SetName = setName;
		CodingRank = codingRank;
	}

	public string SetName { get; set; }
	
	public CodingStyle CodingRank { get; set; }
	
	public List<ChallengeStarRating> Ratings
	{
		get { return mRatings; }
		set { mRatings = value; }	
	}
}
