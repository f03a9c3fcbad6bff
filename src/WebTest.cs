/// <summary>
/// One scripted failure: the method it targets, the error to simulate, and how many times.
/// </summary>
public class WebTest
{
	public WebTest()
	{
	}
	#region Public Properties
	public string MethodName { get; set; }
	public WebError ErrorType { get; set; }
	public int NumTimes { get; set; }
	#endregion
}
