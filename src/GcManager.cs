using UnityEngine;

/// <summary>
/// Carries the signed-in Game Center identity to GCAuthSucceeded handlers; the data is exposed
/// read-only.
/// </summary>
public class EventArgsGameCenterUserData : System.EventArgs
{
    private GameCenterUserData mData;

    public EventArgsGameCenterUserData(GameCenterUserData data)
    {
        mData = data;
    }

    public GameCenterUserData GameCenterUserData { get { return mData; } }
}

/// <summary>
/// Persistent singleton for Game Center sign-in. Authenticate asks the Game Center plug-in for its
/// local player and answers at once through GCAuthSucceeded or GCAuthFailed, so handlers must be
/// attached before the call.
/// </summary>
public class GcManager : CalletorBehaviour
{
    public delegate void EventHandlerGCAuth(object sender, EventArgsGameCenterUserData e);
    public delegate void EventHandlerMessage(object sender, EventArgsMessage e);

    #region Singleton

    private static GcManager mInstance = null;

    public static GcManager Get
    {
        get { return mInstance; }
    }

    #endregion

    #region Events

    public event EventHandlerGCAuth GCAuthSucceeded;
    public event EventHandlerMessage GCAuthFailed;

    #endregion

    protected override void Awake()
    {
        base.Awake();

        if (mInstance != null && mInstance != this)
        {
            Debug.Log("GcManager - we were instantiating a second copy of GcManager, so destroying this instance");
            DestroyImmediate(gameObject, true);
            return;
        }

        DontDestroyOnLoad(this);
        mInstance = this;
    }

    /// <summary>
    /// The plug-in gives no photo, so LocalPathToPhoto stays null.
    /// </summary>
    public void Authenticate()
    {
        GameCenterPlayer player = GameCenterPlayer.LocalPlayer();
        if (player == null)
        {
            OnGCAuthFailed(new EventArgsMessage("GcManager.Authenticate - no Game Center player is signed in"));
            return;
        }

        GameCenterUserData data = new GameCenterUserData();
        data.Id = player.playerId;
        data.Name = player.alias;
        OnGCAuthSucceeded(new EventArgsGameCenterUserData(data));
    }

    private void OnGCAuthSucceeded(EventArgsGameCenterUserData e)
    {
        if (GCAuthSucceeded != null) GCAuthSucceeded(this, e);
    }

    private void OnGCAuthFailed(EventArgsMessage e)
    {
        if (GCAuthFailed != null) GCAuthFailed(this, e);
    }
}
