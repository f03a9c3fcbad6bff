/*
 * Keeps a listener subscribed to the authentication manager's success and failure events for as
 * long as the object lives, attaching in Start and detaching in OnDestroy.
 */
using UnityEngine;

public class AuthListener : CalletorBehaviour
{
    #region Magic Methods

    protected override void Awake()
    {
        base.Awake();

        // Keeps the object alive across scene loads, so the subscription lasts until the object is
        // destroyed.
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Start runs after Awake on every object in the loaded scene, so Get is read later than it
    /// would be in this object's own Awake.
    /// </summary>
    private void Start()
    {
        AttachToEvents();
    }

    private void OnDestroy()
    {
        DetachFromEvents();
    }

    #endregion

    #region Private Methods

    private void AttachToEvents()
    {
        // Events for handling successful and unsuccessful authentication
        AuthenticationManager.Get.AuthenticationSucceeded += HandleAuthenticationSucceeded;
        AuthenticationManager.Get.AuthenticationFailed += HandleAuthenticationFailed;
    }

    private void DetachFromEvents()
    {
        // Events for handling successful and unsuccessful authentication
        AuthenticationManager.Get.AuthenticationSucceeded -= HandleAuthenticationSucceeded;
        AuthenticationManager.Get.AuthenticationFailed -= HandleAuthenticationFailed;
    }

    private void HandleAuthenticationFailed(object sender, EventArgsWebError e)
    {

    }

    private void HandleAuthenticationSucceeded(object sender, AuthenticationEventArgs e)
    {

    }
    #endregion
}
