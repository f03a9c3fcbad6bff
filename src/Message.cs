/*
 * Serializable description of a SendMessage call. Send passes StringParameter when it is
 * non-empty, and otherwise passes the int Parameter to MethodName on MessageRecipient.
 */
using System;
using UnityEngine;

[Serializable]
public class Message
{
    public SendMessageOptions Options;
    public string MethodName;
    public GameObject MessageRecipient;
    public int Parameter;
    public string StringParameter;

    public void Validate(string context)
    {

    }


    public void Send()
    { 
        if (!string.IsNullOrEmpty(StringParameter))
        {
            MessageRecipient.SendMessage(MethodName, StringParameter, Options);
        }
        else
        {
            MessageRecipient.SendMessage(MethodName, Parameter, Options);
        }
    }
}
