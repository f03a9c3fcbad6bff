/// <summary>
/// Base reply type: every parsed reply here carries an error id, an error message and a security
/// token.
/// </summary>
public class WebResponse
{
	#region Public Properties
	public int ErrorId{ get; set; }
	public string ErrorMessage{ get; set; }
    public string SecurityToken { get; set; }
    #endregion

	#region Constructors/Destructors
	public WebResponse()
	{
	}
	#endregion
}
