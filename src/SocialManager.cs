using UnityEngine;
using System.Collections.Generic;
using Prime31;

/// <summary>
/// Carries the result of a Facebook identity request to FbIdSucceeded handlers; the data is exposed
/// read-only.
/// </summary>
public class EventArgsFacebookUserData : System.EventArgs
{
    private FacebookUserData mData;

    public EventArgsFacebookUserData(FacebookUserData data)
    {
        mData = data;
    }


    public FacebookUserData FacebookUserData { get { return mData; } }

}

public class SocialManager : CalletorBehaviour
{
    #region Singleton

    /// <summary>
    /// Stays null until the first SocialManager wakes, so Get and the events need that to have
    /// happened.
    /// </summary>
    private static SocialManager mInstance = null;
    private IXPlatformSocial mInterface;

    public delegate void EventHandlerFbId(object sender, EventArgsFacebookUserData e);
    public delegate void EventHandlerMessage(object sender, EventArgsMessage e);

    #endregion


    #region Events
    /// <summary>
    /// The Facebook id request has succeeded.
    /// </summary>
    public event EventHandlerFbId FbIdSucceeded
    {
        // Forwarded to mInterface, which only exists after Awake; subscribing earlier throws.
        add { mInterface.FbIdSucceeded += value; }
        remove { mInterface.FbIdSucceeded -= value; }
    }
    /// <summary>
    /// The Facebook id request has failed.
    /// </summary>
    public event EventHandlerMessage FbIdFailed
    {
        add { mInterface.FbIdFailed += value; }
        remove { mInterface.FbIdFailed -= value; }
    }
    #endregion

    /// <summary>
    /// Gets the Singleton instance of this manager.
    /// </summary>
    public static SocialManager Get
    {
        get { return mInstance; }
    }

    protected override void Awake()
    {
        base.Awake();
        // Same duplicate rule as FriendsManager: the first instance survives scene loads, and
        // later copies destroy their whole GameObject.
        if (mInstance == null
            || mInstance == this)
        {
            DontDestroyOnLoad(this);
            mInstance = this;
            InitialiseInterface();
        }
        else
        {
            Debug.Log("SocialManager - we were instantiating a second copy of SocialManager, so destroying this instance");
            DestroyImmediate(gameObject, true);
        }
    }

    #region Facebook Composer

    /// <summary>
    /// post an image to Facebook feed.
    /// </summary>
    /// <param name="label">the label you want to display to the player with the image.</param>
    /// <param name="imagePath">the full path to the image you want to post.</param>
    public bool FbPostImage(string label, string imagePath)
    {
        return mInterface.FbPostImage(label, imagePath);
    }

    /// <summary>
    /// Determines whether the user can use the facebook composer.
    /// </summary>
    public bool FbCanUserUseComposer()
    {
        return mInterface.FbCanUserUseComposer();
    }
    #endregion

    /// <summary>
    /// Sends the facebook id request to get the me object given my logged in facebook user.
    /// </summary>
    public void FbSendIdRequest()
    {
        mInterface.FbRequestMe();
    }

    /// <summary>
    /// Tests the graph request.
    /// </summary>
    public void TestGraphRequest()
    {
        // Calls the Prime31 Facebook plugin directly, bypassing mInterface, so it runs even when
        // the EmptySocial interface is in use.
        Facebook.instance.graphRequest("me", Prime31.HTTPVerb.GET,
            (error, obj) =>
             {
                 // Errors and an empty result are dropped without being logged or raised.
                 if (error != null)
                 {
                     return;
                 }

                 if (obj == null)
                 {
                     return;
                 }

                 var dict = obj as Dictionary<string, object>;
                 // Assumes the graph result is a dictionary that holds an "id" key; any other
                 // shape throws inside the callback.
                 string id = dict["id"].ToString();
                 Debug.Log("me Graph Request finished: " + id);
                 Utils.logObject(dict);
             }
            );
    }

    // Create an interface object according the platform configuration
    private void InitialiseInterface()
    {
        // Off device an EmptySocial stands in, so editor runs never touch the Facebook plugin
        // through this interface.
        if (HakitsuManager.RunningOnDevice)
        {
            mInterface = new ComboSocial();
        }
        else
        {
            mInterface = new EmptySocial();
        }
        // Init runs once per interface created, after the choice is made, so both variants get the
        // same setup call.
        mInterface.Init();
    }

}
