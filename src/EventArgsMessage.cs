/*
 * Event arguments carrying one string message, fixed at construction and read-only afterwards.
 */
using System;

public class EventArgsMessage : EventArgs
{
    private string mMessage;

    public EventArgsMessage(string message)
    {
        mMessage = message;
    }

    public string Message
    {
        get { return mMessage; }
    }
}
