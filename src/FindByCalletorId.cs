using System.Text;
using UnityEngine;

public class FindByCalletorId : WebMethod
{
    public FindByCalletorId()
        : base()
    {
        mMethodName = "findByCalletorId";
    }

    #region Event handling

    public event CalletorClient.EventHandlerFindUser Succeeded;
    
    /// <summary>
    /// Posts the security token and the CalletorId. The result arrives through Succeeded or Failed,
    /// never as a return value.
    /// </summary>
    public void Send(string calletorId)
    {
        // Build http form
        WWWForm form = new WWWForm();
        AddSecurityToken(form);
        form.AddField("calletorId", calletorId, System.Text.Encoding.UTF8);
        SendRequest(form);
    }

    #endregion

    #region Response

    protected override WebResponse DeserialiseResponse(string response)
    {
        return Serialization.FromString<FindByCalletorIdResponse>(response);
    }
    
    protected void OnSucceeded(EventArgsFindUser e)
    {
        if (Succeeded != null) Succeeded(this, e);
    }
    
    protected override void ResponseSuccess(WebResponse webResponse)
    {
        FindByCalletorIdResponse response = (FindByCalletorIdResponse)webResponse;
        // Subscribers receive only the User property of the response.
        OnSucceeded(new EventArgsFindUser(response));
    }

    #endregion
}
