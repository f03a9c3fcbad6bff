/*
 * Implements the social interface using the Prime31 Facebook plugin. Init subscribes to
 * FacebookManager login events and then initialises FacebookCombo. FbPostImage opens a share
 * dialog. FbRequestMe queries the graph for "me" and turns the reply into FacebookUserData.
 * Outcomes are raised as FbIdSucceeded or FbIdFailed with this object as sender, coming either
 * from the graph callback or from a login failure.
 */
using System.IO;
using System.Collections.Generic;
using Prime31;

public class ComboSocial : IXPlatformSocial
{
    #region INITIALISATION
    public ComboSocial()
    {
    }

    #endregion INITIALISATION
    #region EVENTS
    public event SocialManager.EventHandlerFbId FbIdSucceeded;
    public event SocialManager.EventHandlerMessage FbIdFailed;
    private void OnFbIdSucceeded(EventArgsFacebookUserData e)
    {
        if (FbIdSucceeded != null)
            FbIdSucceeded(this, e);
    }
    private void OnFbIdFailed(EventArgsMessage e)
    {
        if (FbIdFailed != null)
            FbIdFailed(this, e);
    }
    #endregion EVENTS
    #region METHODS

    /// <summary>
    /// Subscribes before initialising, so login failures from then on reach FbIdFailed.
    /// AttachToEvents has no guard, so calling Init twice subscribes both handlers twice.
    /// </summary>
    public void Init()
    {
        AttachToEvents();
        FacebookCombo.init();
    }
    public void FbLogin()
    {
    }
    public bool FbCanUserUseComposer()
    {
        return true;
    }
    public bool FbPostImage(string label, string imagePath)
    {
        // temp fix to see if this removes the FacebookExceptions in the Android logs
        if (!File.Exists(imagePath))
            imagePath = null;

        // When the file is missing the picture entry is null, yet the dialog is still shown, the
        // analytics post is still recorded and the method still returns true.
        var properties = new Dictionary<string, object>();
        properties.Add("caption", label);
        properties.Add("picture", imagePath);
        FacebookCombo.showFacebookShareDialog(properties);

        CalletorAnalytics.PostedToFacebook();
        return true;
    }
    public void FbRequestMe()
    {
        Facebook.instance.graphRequest("me", HTTPVerb.GET, (error, obj) =>
        {
            // An error takes precedence over the reply object. Either failure raises FbIdFailed
            // with a fixed message and returns early.
            if (error != null)
            {
                OnFbIdFailed(new EventArgsMessage("Failed to connect to Facebook Servers"));
                return;
            }
            if (obj == null)
            {
                OnFbIdFailed(new EventArgsMessage("Failed to retrieve information from Facebook Servers"));
                return;
            }
            // The reply is read as a dictionary whose id, name, first_name and last_name keys fill
            // the user data.
            var facebookUserData = new FacebookUserData(obj as Dictionary<string, object>);
            OnFbIdSucceeded(new EventArgsFacebookUserData(facebookUserData));
            return;
        });
    }
    #endregion METHODS
    #region PRIVATE METHODS
    void AttachToEvents()
    {
        FacebookManager.loginFailedEvent += HandleLoginFailedEvent;
        FacebookManager.sessionOpenedEvent += HandleSessionOpenedEvent;
    }
    void HandleLoginFailedEvent(P31Error obj)
    {
        // A plugin login failure is reported through FbIdFailed, using the plugin's own message
        // text.
        OnFbIdFailed(new EventArgsMessage(obj.message));
    }
    void HandleSessionOpenedEvent()
    {
    }
    #endregion private methods
}
