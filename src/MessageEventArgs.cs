/*
 * Event data carrying one message string, which is set in the constructor and read-only
 * afterwards.
 */
using System;

public class MessageEventArgs : EventArgs
{
    private string mMessage;
    public MessageEventArgs( string message )
    {
        mMessage = message;
    }

    public string Message
    {
        get
        {
            return mMessage;
        }
    }
}
