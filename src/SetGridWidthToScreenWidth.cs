using UnityEngine;


// At the moment our assets are based on the resolution of the iPad1 so in this case we need to
// Force the grid width to be iPad1 width which is 768 to work
public class SetGridWidthToScreenWidth : CalletorBehaviour {

	// Use this for initialization
	void OnEnable ()
	{
		UIGrid grid = GetComponent<UIGrid>();
		if (grid == null)
		{
			return;
		}
		
		float aspect = (float)Screen.width/(float)Screen.height;
		// Cell width scales with aspect ratio; at 1024x768 it is 1.333 x 768 = 1024.
		grid.cellWidth = aspect*768;
	}
}
