/*
 * Describes a failed web call as a WebError value plus a message text. One constructor takes raw
 * server ids, and the other takes errors raised locally.
 */
using System;

public class EventArgsWebError : EventArgs
{
    WebError mErrorId;
    string mErrorMessage;

    public EventArgsWebError(int errorId, string errorMessage)
    {
        // An int that matches no WebError member, for example an id the server added later,
        // becomes WebError.Unknown instead of an undefined enum value.
        if (Enum.IsDefined(typeof(WebError), errorId))
        {
            mErrorId = (WebError)errorId;
        }
        else
        {
            mErrorId = WebError.Unknown;
        }
        mErrorMessage = errorMessage;
    }

    public EventArgsWebError(WebError errorId, string errorMessage)
    {
        mErrorId = errorId;
        mErrorMessage = errorMessage;
    }

    public WebError ErrorId
    {
        get { return mErrorId; }
    }

    public string ErrorMessage
    {
        get { return mErrorMessage; }
    }
}
