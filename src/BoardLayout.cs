/*
 * Holds a list of serialisable block positions, exposed through a get-and-set property.
 */
using System.Collections.Generic;

public class BoardLayout
{
	private List<Vector2Serializable> mPositions;
	
	public BoardLayout()
	{
	}
	
	public List<Vector2Serializable> BlockPositions
	{
		get
		{
			return this.mPositions;
		}
		
		set
		{
			this.mPositions = value;
		}
	}
}
