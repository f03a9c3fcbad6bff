/*
 * Keeps one persistent authentication object alive across scenes and forwards every call, property
 * read and event subscription to a CalletorAuthentication instance held in mInterface. Awake sets
 * the static instance and creates that interface, while a later copy destroys itself instead.
 * OnEnable and OnDisable then attach or detach the interface from its underlying events. Because
 * the event wrappers and getters dereference mInterface directly, they can be used only after
 * Awake has run on the surviving instance.
 */
using UnityEngine;
using System;
using System.Collections;

public class AuthenticationManager : CalletorBehaviour
{
    private IXPlatformAuthentication mInterface;

    private static AuthenticationManager mInstance = null;

    public delegate void EventHandler(object sender, EventArgs e);
    public delegate void EventHandlerMessage(object sender, EventArgsMessage e);
    public delegate void AuthenticationEventHandler(object sender, AuthenticationEventArgs e);
    public delegate IEnumerator CoroutineMethod();

    #region event wrappers
    /// <summary>
    /// Each event wrapper stores the handler on mInterface rather than on this object, so
    /// unsubscribing must pass an equal delegate, and subscribing before Awake fails on a null
    /// interface.
    /// </summary>
    public event CalletorClient.EventHandler ResetPasswordSucceeded
    {
        add { mInterface.ResetPasswordSucceeded += value; }
        remove { mInterface.ResetPasswordSucceeded -= value; }
    }

    public event CalletorClient.EventHandlerError ResetPasswordFailed
    {
        add { mInterface.ResetPasswordFailed += value; }
        remove { mInterface.ResetPasswordFailed -= value; }
    }

    public event CalletorClient.EventHandler CreateUserSucceeded
    {
        add { mInterface.CreateUserSucceeded += value; }
        remove { mInterface.CreateUserSucceeded -= value; }
    }


    public event CalletorClient.EventHandlerError CreateUserFailed
    {
        add { mInterface.CreateUserFailed += value; }
        remove { mInterface.CreateUserFailed -= value; }
    }

    public event AuthenticationManager.AuthenticationEventHandler AuthenticationSucceeded
    {
        add { mInterface.AuthenticationSucceeded += value; }
        remove { mInterface.AuthenticationSucceeded -= value; }
    }

    public event CalletorClient.EventHandlerError AuthenticationFailed
    {
        add { mInterface.AuthenticationFailed += value; }
        remove { mInterface.AuthenticationFailed -= value; }
    }

    public event EventHandler  PhotoLoaded
    {
        add { mInterface.PhotoLoaded += value; }
        remove { mInterface.PhotoLoaded -= value; }
    }

    public event CalletorClient.EventHandlerError PhotoLoadedFailed
    {
        add { mInterface.PhotoLoadedFailed += value; }
        remove { mInterface.PhotoLoadedFailed -= value; }
    }

    public event CalletorClient.EventHandler ChangePasswordSucceeded
    {
      add { mInterface.ChangePasswordSucceeded += value; }
      remove { mInterface.ChangePasswordSucceeded -= value; }
    }


    public event CalletorClient.EventHandlerError PasswordChangeFailed
    {
      add { mInterface.PasswordChangeFailed += value; }
      remove { mInterface.PasswordChangeFailed -= value; }
    }

    public event CalletorClient.EventHandlerMessage ChangeEmailSucceeded
    {
        add { mInterface.ChangeEmailSucceeded += value; }
        remove { mInterface.ChangeEmailSucceeded -= value; }
    }
    
    /// <summary>
    /// The public event name differs from the interface event it forwards to, ChangeEmailFailed.
    /// </summary>
    public event CalletorClient.EventHandlerError EmailChangeFailed
    {
        add { mInterface.ChangeEmailFailed += value; }
        remove { mInterface.ChangeEmailFailed -= value; }
    }

    #endregion

    #region mInterface getters
    /// <summary>
    /// Returns null until the first Awake has run, and a destroyed duplicate never replaces it.
    /// </summary>
    public static AuthenticationManager Get
    {
      get { return mInstance; }
    }

    public string PlayerId
    {
      get { return mInterface.PlayerId; }
    }

    public string PlayerAlias
    {
      get { return mInterface.PlayerAlias; }
    }
    
    public string PlayerPhoto
    {
      get { return mInterface.PlayerPhoto; }
    }

    public bool ReceivedAuthResponse
    {
      get { return mInterface.ReceivedAuthResponse; }
    }

    public LoginType GetLoginType()
    {
      return mInterface.GetLoginType();
    }
    #endregion

    protected override void Awake()
    {
      Debug.Log("AuthenticationManager.Awake()");

      base.Awake();

      // A second copy removes its whole GameObject at once, and the return skips
      // InitialiseInterface, so the duplicate keeps a null mInterface.
      if (mInstance != null && mInstance != this)
      {
        Debug.Log("AuthenticationManager - we were instantiating a second copy of AuthenticationManager, so destroying this instance");
        DestroyImmediate(this.gameObject, true);
        return;
      }

      // Keeps the object across scene loads so the static instance stays valid.
      DontDestroyOnLoad(this);
      mInstance = this;

      InitialiseInterface();
    }

    private void Start()
    {
    }

    #region inherited member functions
    private void OnEnable()
    {
      // Unity calls OnEnable after Awake on the same object, so mInterface is already set here;
      // the guard keeps a duplicate, whose mInterface is null, from touching it.
      if (mInstance == this)
      {
        mInterface.AttachToEvents();
      }
    }

    private void OnDisable()
    {
      if (mInstance == this)
      {
        mInterface.DetachFromEvents();
      }
    }
    #endregion

    #region public member functions
    public bool IsAuthenticated()
    {
      return mInterface.IsAuthenticated();
    }

    /// <summary>
    /// The parameterless overload returns the interface's bool directly, while the overloads below
    /// return nothing, so any outcome of those calls can only reach callers through the forwarded
    /// events.
    /// </summary>
    public bool Authenticate()
    {
      return mInterface.Authenticate();
    }

    public void Authenticate(string email, string password)
    {
        mInterface.Authenticate(email, password);
    }

    public void CreateUser(string email, string password, string username) 
    {
        mInterface.CreateUser(email, password, username);
    }


    public void ResetPassword(string email) 
    {
        mInterface.ResetPassword(email);
    }

    public void PhotoSet(string pathToJPG)
    {
        mInterface.PhotoSet(pathToJPG);
    }
    
    public void ChangePassword(string oldPassword, string newPassword)
    {
      mInterface.ChangePassword(oldPassword, newPassword);
    }

    public void ChangeEmail(string newEmail, string password)
    {
        mInterface.ChangeEmail(newEmail, password);
    }

    public void LogOut()
    {
      mInterface.LogOut();
    }

    public void AuthenticationViaFacebook()
    {
      mInterface.AuthenticateViaFacebook( true );
    }
    
    public void AuthenticationViaGameCenter()
    {
      mInterface.AuthenticateViaGameCenter(true);
    }

    /// <summary>
    /// Reached only by name from StartCoroutineDelegate; it calls the delegate and hands back its
    /// enumerator for Unity to step through.
    /// </summary>
    private IEnumerator RunCoroutine(CoroutineMethod coroutineMethod)
    {
      return coroutineMethod();
    }

    public void StartCoroutineDelegate(CoroutineMethod coroutineMethod)
    {
      // Unity's string form of StartCoroutine passes one argument to the named method, which is
      // how the delegate reaches RunCoroutine, and it also lets the coroutine be stopped by that
      // name.
      StartCoroutine("RunCoroutine", coroutineMethod);
    }
    #endregion

    #region member functions
    private void InitialiseInterface()
    {
        // Created once per surviving instance; replacing it here would drop every handler already
        // added through the event wrappers.
        mInterface = new CalletorAuthentication();
    }

    #endregion
}
