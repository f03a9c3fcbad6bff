/*
 * Scripts web failures for testing. A persistent singleton loads test entries from the "WebTests"
 * resource and answers, per method name, which error to simulate next.
 */
using UnityEngine;
using System.Collections.Generic;
using P31RestKit;

public class WebTestHarness : CalletorBehaviour
{
	#region Private Properties

	
	// Singleton instance
	private static WebTestHarness mInstance = null;
	private WebTests mWebTests;
	private Dictionary<string, WebTest> mWebTestsDictionary = new Dictionary<string, WebTest>();

	#endregion

	#region Public Properties

    // Singleton instance
	public static WebTestHarness Get
	{
		get{ return mInstance; }
	}
	#endregion

    #region Monobehaviour
	protected override void Awake ()
	{
		Debug.Log("WebTestHarness.Awake()");
		
		// Make sure required components are on the gameObject
		base.Awake ();
		
		// A second harness destroys its own GameObject, so only the first instance stays alive and
		// loads the tests.
		if ((mInstance != null) && (mInstance != this))
		{
			Debug.Log("WebTestHarness - we were instantiating a second copy of WebTestHarness, so destroying this instance");
			
			DestroyImmediate(this.gameObject, true);
		}
		else
		{			
			DontDestroyOnLoad (this);
			mInstance = this;
			
			LoadTests();
		}
	}
	#endregion

	#region Methods
	public WebError DoTest(string methodName)
	{
		WebTest webTest = null;
		
		// With NumTimes 2, the first two calls return ErrorType and every later call returns
		// NotSet. Unknown names return NotSet at once. The count lives on the shared WebTest
		// object, so all callers draw it down together.
		if (mWebTestsDictionary.TryGetValue(methodName, out webTest))
		{
			if (webTest.NumTimes > 0)
			{
				webTest.NumTimes--;
				
				return webTest.ErrorType;
			}
		}
		
		return WebError.NotSet;
	}

	private string GetResourcePath()
	{
		return "WebTests";
	}
	private void LoadTests()
	{
		TextAsset textAsset = (TextAsset)Resources.Load(GetResourcePath(), typeof(TextAsset));
		
		mWebTests = Serialization.DeserialiseFromTextAsset<WebTests>(textAsset);
		
		foreach(WebTest webTest in mWebTests.List)
		{
			// When the resource lists a method name twice, the later entry replaces the earlier
			// one.
			mWebTestsDictionary[webTest.MethodName] = webTest;
		}
	}
	#endregion
}
