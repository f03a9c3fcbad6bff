using UnityEngine;
using System.Collections;
using System;

public class NetworkManager : CalletorBehaviour
{
    #region EventHandlers

    /// <summary>
    /// Plain (sender, EventArgs) signature shared by the success and failure events that carry no
    /// data.
    /// </summary>
    public delegate void EventHandler(object sender, System.EventArgs e);
    public event EventHandler MatchesListedActiveFailed, MatchesListedInactiveFailed, MatchInitialisationSucceeded, MatchInitialisationFailed,
        SendMoveSucceeded, SendMoveFailed, MatchOverSucceeded, MatchOverFailed;

    /// <summary>
    /// Signature for the two list events, which pass a ListMatchesEventArgs.
    /// </summary>
    public delegate void ListMatchesEventHandler(object sender, ListMatchesEventArgs e);
    public event ListMatchesEventHandler MatchesListedActive, MatchesListedInactive;

    #endregion

    #region URIs

    private const string mServerBaseURL = "http://match-server.example/";
    private const string mInitialiseGameURL =  "http://match-server.example/initialiseMatch";
    private const string mSendMoveURL = "http://match-server.example/sendMove";
    private const string mListMatchesURL = "http://match-server.example/listMatches";
    private const string mMatchOverURL = "http://match-server.example/matchOver";

    #endregion

    #region Params

    /// <summary>
    /// Filled from the server reply in InitialiseMatchCallback.
    /// </summary>
    [IgnoreValidationAttribute]
    public string MatchId;

    private const string mField = "Data";

    private MatchData mDebugMatchData;

    #endregion

    /// <summary>
    /// Set by the first Awake. Later copies destroy themselves, so Get returns the first instance,
    /// or null before any Awake has run.
    /// </summary>
    private static NetworkManager mInstance = null;
    public static NetworkManager Get { get { return mInstance; } }

    #region OnEvents

    // ------------------- CUSTOM EVENTS ------------------ //

    private void OnMatchesListedActive(ListMatchesEventArgs e)
    {
        // The null check skips raising the event when nothing has subscribed; invoking a null
        // delegate would throw NullReferenceException. The other On methods follow the same
        // pattern.
        if(MatchesListedActive != null)
        {
            MatchesListedActive(this, e);
        }
    }

    private void OnMatchesListedInactive(ListMatchesEventArgs e)
    {
        if (MatchesListedInactive != null)
        {
            MatchesListedInactive(this, e);
        }
    }

    private void OnMatchesListedActiveFailed(System.EventArgs e)
    {
        if (MatchesListedActiveFailed != null)
        {
            MatchesListedActiveFailed(this, e);
        }
    }

    private void OnMatchesListedInactiveFailed(System.EventArgs e)
    {
        if (MatchesListedInactiveFailed != null)
        {
            MatchesListedInactiveFailed(this, e);
        }
    }

    private void OnMatchInitialisationSucceeded(System.EventArgs e)
    {
        if( MatchInitialisationSucceeded != null )
        {
            MatchInitialisationSucceeded(this, e);
        }
    }

    private void OnMatchInitialisationFailed(System.EventArgs e)
    {
        if(MatchInitialisationFailed != null)
        {
            MatchInitialisationFailed(this, e);
        }
    }

    private void OnSendMoveSucceeded(System.EventArgs e)
    {
        if (SendMoveSucceeded != null)
        {
            SendMoveSucceeded(this, e);
        }
    }

    private void OnSendMoveFailed(System.EventArgs e)
    {
        if (SendMoveFailed != null)
        {
            SendMoveFailed(this, e);
        }
    }

    private void OnMatchOverSucceeded(System.EventArgs e)
    {
        if (MatchOverSucceeded != null)
        {
            MatchOverSucceeded(this, e);
        }
    }
    
    private void OnMatchOverFailed(System.EventArgs e)
    {
        if (MatchOverFailed != null)
        {
            MatchOverFailed(this, e);
        }
    }

    // -------------------    UNITY EVENTS ------------------- //

    protected override void Awake() 
	{
		Debug.Log("NetworkManager.Awake()");
		base.Awake();

		// A second instance, for example from reloading a scene that contains one, destroys its
		// whole GameObject at once. The true argument also permits destroying assets.
		if( mInstance != null && mInstance != this )
        {
			Debug.Log("NetworkManager - we were instantiating a second copy of NetworkManager, so destroying this instance");
			DestroyImmediate( gameObject, true );
		}		
		else
        {
			mInstance = this;

			// Keeps this instance alive across scene loads, so the static reference stays valid.
			DontDestroyOnLoad( this );
		}
    }

    #endregion

    IEnumerator WaitForInitialiseMatch(WWW www)
    {
        // Yielding a WWW suspends the coroutine until the request completes, whether it succeeded
        // or not.
        yield return www;
        InitialiseMatchCallback(www);
    }

    void InitialiseMatchCallback(WWW www)
    {
        // Any transport or HTTP error raises the failure event and skips parsing.
        if(!string.IsNullOrEmpty(www.error))
        {
            OnMatchInitialisationFailed(EventArgs.Empty);
            return;
        }
        InitialiseMatchResponse response = Serialization.FromString<InitialiseMatchResponse>(www.text);

        // Stored before the success event so that handlers can already read MatchId.
        MatchId = response.MatchId;
        OnMatchInitialisationSucceeded(EventArgs.Empty);
    }

    IEnumerator WaitForSendMove(WWW www)
    {
        yield return www;
        SendMoveCallback(www);
    }

    void SendMoveCallback(WWW www)
    {
        if( ! string.IsNullOrEmpty(www.error))
        {
            OnSendMoveFailed(EventArgs.Empty);
            return;
        }

        SendMoveResponse response = Serialization.FromString<SendMoveResponse>(www.text);

        // Only the success result counts; failure, archived and waiting all raise SendMoveFailed.
        SendMoveResponse.Result result = response.Success;
        switch(result)
        {
            case SendMoveResponse.Result.success:
                {
                    OnSendMoveSucceeded(EventArgs.Empty);
                }
                break;
            default:
                {

                    OnSendMoveFailed(EventArgs.Empty);
                }
                break;
        }

    }

    IEnumerator WaitForListActiveMatches(WWW www)
    {
        yield return www;
        ListActiveMatchesCallback(www);
    }

    void ListActiveMatchesCallback(WWW www)
    {
    }

    IEnumerator WaitForListInactiveMatches(WWW www)
    {
        yield return www;
        ListInactiveMatchesCallback(www);
    }

    void ListInactiveMatchesCallback(WWW www)
    {
    }

    IEnumerator WaitForMatchOver(WWW www)
    {
        yield return www;
        MatchOverCallback(www);
    }

    void MatchOverCallback(WWW www)
    {
        // Same pattern as the other callbacks: an error raises MatchOverFailed and returns before
        // parsing.
        if(!string.IsNullOrEmpty(www.error))
        {
            OnMatchOverFailed(EventArgs.Empty);
            return;
        }

        MatchOverResponse response = Serialization.FromString<MatchOverResponse>(www.text);

        OnMatchOverSucceeded(EventArgs.Empty);
    }

  
}
