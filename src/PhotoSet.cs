/*
 * Uploads a photo as raw bytes under the form key "photo", together with the security token. A
 * successful reply is parsed as PhotoSetResponse, and its PhotoUrl reaches subscribers as an
 * EventArgsMessage through the inherited OnSucceeded.
 */
using UnityEngine;
using P31RestKit;
using P31RestKit.Web;

public class PhotoSetResponse : WebResponse
{
	public PhotoSetResponse()
	{
	}
	#region Publics Properties
	public string PhotoUrl { get; set; }
	#endregion
}

public class PhotoSet : WebMethodMessage
{
	public PhotoSet()
	{
		mMethodName = "photoSet";
	}
	#region Methods
	public void Send(byte[] fileToUpload)
	{
		WWWForm form = new WWWForm();
		
		// Set the photo in the form
		
		AddSecurityToken(form);
		form.AddBinaryData("photo", fileToUpload);
		
		SendRequest(form);
	}
	
	protected override WebResponse DeserialiseResponse(string response)
	{
		return Serialization.FromString<PhotoSetResponse>(response);
	}
	
	protected override void ResponseSuccess(WebResponse webResponse)
	{
		// The cast throws InvalidCastException for any other response type.
		PhotoSetResponse photoSetResponse = (PhotoSetResponse)webResponse;
		
		OnSucceeded(new EventArgsMessage(photoSetResponse.PhotoUrl));
	}
	#endregion
}
