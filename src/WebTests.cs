/*
 * Container deserialised from the test resource, holding WebTest entries in a list that starts
 * empty.
 */
using System.Collections.Generic;

public class WebTests
{
	#region Private Properties
	private List<WebTest> mWebTests = new List<WebTest>();
	#endregion

	public WebTests()
	{
	}
	#region Public Properties
	public List<WebTest> List
	{
		get { return mWebTests; }
		set { mWebTests = value; }
	}
	#endregion
}
