/*
 * Base for calls whose reply carries no data. Every successful response raises Succeeded with
 * EventArgs.Empty, so subclasses only supply a deserialiser.
 */
using System;

public abstract class WebMethodSimple : WebMethod
{
    protected WebMethodSimple()
        : base()
    {
    }

    public event CalletorClient.EventHandler Succeeded;
    protected void OnSucceeded(EventArgs e)
    {
        if (Succeeded != null) Succeeded(this, e);
    }

    #region Response

    protected override void ResponseSuccess(WebResponse webResponse)
    {
        OnSucceeded(EventArgs.Empty);
    }

    #endregion
}
