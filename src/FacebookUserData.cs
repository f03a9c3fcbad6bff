/*
 * Holds a Facebook user's id and names, read from a graph reply dictionary, and builds a profile
 * picture address from the id.
 */
using Prime31;

public class FacebookUserData
{
	public string Id;
	public string Name;
	public string FirstName;
	public string LastName;

	public FacebookUserData() {}
	/// <summary>
	/// Every key must be present with a non-null value. A missing key throws KeyNotFoundException,
	/// and a null value throws when ToString is called on it.
	/// </summary>
	public FacebookUserData(System.Collections.Generic.Dictionary<string,object> hashTable)
	{
		this.Id = hashTable["id"].ToString();
		this.Name = hashTable["name"].ToString();
		this.FirstName = hashTable["first_name"].ToString();
		this.LastName = hashTable["last_name"].ToString();
	}

	public string PhotoUrl
	{
		get
		{
			return string.Format("http://graph.facebook.com/{0}/picture", this.Id);
		}
	}
}
