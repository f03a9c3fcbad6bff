/*
 * Base for every service call. A subclass sets mMethodName in its constructor, builds a WWWForm
 * with the Add helpers and calls SendRequest. SendRequest posts to cUrl plus the method name and
 * waits in a coroutine run by HakitsuManager. Response then checks, in order, the transport error,
 * deserialisation and the server ErrorId, raising Failed at the first problem. Only after all
 * three checks pass is the reply's security token stored and ResponseSuccess called. The token is
 * static, so each success changes what every later request of every subclass sends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public abstract class WebMethod
{
    // Ingame url
    protected const string cUrl = "https://gamecenter.example/gc/";
    // Application name
    protected const string sAppName = "Hakitzu";

    // Automatically included in every WebMethod request
    protected static string sLatestSecurityToken;

    // Name of webmethod
    protected string mMethodName;

    protected WebMethod()
    {
    }

    #region Event handling

    public event CalletorClient.EventHandlerError Failed;

    void OnFailed(EventArgsWebError e)
    {
        if (Failed != null) Failed(this, e);
    }

    #endregion

    #region Request

    protected void SendRequest(WWWForm form)
    {
        // The test harness can force a failure for this method name. Any value other than NotSet
        // raises Failed before Send returns, without contacting the server, so handlers must be
        // attached before Send is called.
        WebError webError = WebTestHarness.Get.DoTest(mMethodName);
        if (webError != WebError.NotSet)
        {
            OnFailed(new EventArgsWebError(webError, string.Format("Test error - {0}", webError)));
            return;
        }

        WWW www = new WWW(WebMethod.cUrl + mMethodName, form);
        HakitsuManager.Get.DoCoroutine(WaitForResponse(www));
    }

    protected IEnumerator WaitForResponse(WWW www)
    {
        yield return www;
        Response(www);
    }

    #endregion

    #region Response

    protected virtual void Response(WWW www)
    {
        // Check for low-level http errors (unable to connect etc.)
        if (!string.IsNullOrEmpty(www.error))
        {
            OnFailed(new EventArgsWebError(WebError.Http, www.error));
            return;
        }

        // Try deserialising response
        WebResponse webResponse = null;
        try
        {
            // Any exception thrown by a subclass deserialiser, e.g. on malformed or empty text,
            // becomes a Deserialisation error naming the method.
            webResponse = DeserialiseResponse(www.text);
        }
        catch (Exception)
        {
            OnFailed(new EventArgsWebError(WebError.Deserialisation, string.Format("Failed to deserialise response from {0}", mMethodName)));
            return;
        }

        // Check for errors
        if (webResponse.ErrorId != (int)WebError.NotSet)
        {
            // The raw int goes through the EventArgsWebError constructor that maps unlisted ids to
            // Unknown. On this path the stored token is not updated.
            OnFailed(new EventArgsWebError(webResponse.ErrorId, webResponse.ErrorMessage));
            return;
        }

        // Web method successful
        sLatestSecurityToken = webResponse.SecurityToken;
        // The token has already been saved, so a request sent from inside a success handler
        // carries the new token.
        ResponseSuccess(webResponse);
    }

    protected abstract WebResponse DeserialiseResponse(string response);

    protected abstract void ResponseSuccess(WebResponse webResponse);

    #endregion

    #region Parameters

    protected void AddSecurityToken(WWWForm form)
    {
        // Until a successful response arrives, the static token still holds its default null.
        form.AddField("securityToken", WebMethod.sLatestSecurityToken, System.Text.Encoding.UTF8);
    }

    protected void AddAppName(WWWForm form)
    {
        form.AddField("app", WebMethod.sAppName, System.Text.Encoding.UTF8);
    }

    protected void AddAppVersion(WWWForm form)
    {
        form.AddField("version", HakitsuManager.VersionNumber, System.Text.Encoding.UTF8);
    }

    protected void AddPlatform(WWWForm form)
    {
        form.AddField("platform", Application.platform.ToString(), System.Text.Encoding.UTF8);
    }

    protected void AddLanguage(WWWForm form)
    {
        form.AddField("language", Application.systemLanguage.ToString(), System.Text.Encoding.UTF8);
    }

    #endregion
}
