/*
 * Implements IXPlatformAuthentication without any backend: player id, alias and photo are fixed
 * strings, almost every operation does nothing, and AuthenticationSucceeded is the only event it
 * ever raises. Authenticate() always returns true and reports success one frame later through a
 * coroutine started on AuthenticationManager, so handlers subscribed right after the call still
 * receive it.
 */
using UnityEngine;

public class EmptyAuthentication : IXPlatformAuthentication {
	private bool mReceivedAuthResponse = false;
	private bool mAuthenticated = false;

	public event CalletorClient.EventHandler CreateUserSucceeded;
	public event CalletorClient.EventHandlerError CreateUserFailed;
	public event CalletorClient.EventHandler ResetPasswordSucceeded;
	public event CalletorClient.EventHandlerError ResetPasswordFailed;
	public event AuthenticationManager.AuthenticationEventHandler AuthenticationSucceeded;

	public event CalletorClient.EventHandlerError AuthenticationFailed;
	public event AuthenticationManager.EventHandler PhotoLoaded;
	public event CalletorClient.EventHandlerError PhotoLoadedFailed;
	public event CalletorClient.EventHandler ChangePasswordSucceeded;
	public event CalletorClient.EventHandlerError PasswordChangeFailed;
	public event CalletorClient.EventHandlerMessage ChangeEmailSucceeded;
	public event CalletorClient.EventHandlerError ChangeEmailFailed;

	public string PlayerId {
		get { return "empty_player_id"; }
	}
	public string PlayerAlias {
		get { return "empty_player"; }	
	}
	public string PlayerPhoto {
		get { return string.Empty; }		
	}
	public bool ReceivedAuthResponse {
		get { return true; }
	}

	/// <summary>
	/// Always NotSet, as this class never holds a login token.
	/// </summary>
	public LoginType GetLoginType() { return LoginType.NotSet; }
	public void ChangePassword(string oldPassword, string newPassword) {}
	public void ChangeEmail(string newEmail, string password) {}
	public void PhotoSet(string pathToJPG) {}
	public void LogOut() {}
	public void ResetPassword(string email) {}

	public bool Authenticate() { 
		mAuthenticated = false;
		// Success is delayed rather than raised inline so callers can finish subscribing;
		// IsAuthenticated stays false until the coroutine runs.
		AuthenticationManager.Get.StartCoroutineDelegate(DoAuthenticateNextFrame);
		return true;
	}
	public bool IsAuthenticated() { return mAuthenticated; }
	public void Authenticate(string email, string password) {}
	public void AuthenticateViaFacebook(bool createToken) {}	
	public void AuthenticateViaGameCenter(bool createToken) {}
	public void CreateUser(string email, string password, string username) {}

	public void AttachToEvents() {}
	public void DetachFromEvents() {}

	#region EventInvokers
	private void OnAuthenticationSucceeded(AuthenticationEventArgs e) {
		if (AuthenticationSucceeded != null) AuthenticationSucceeded(this, e);
	}
	#endregion
	
	#region EventHandlers
	private System.Collections.IEnumerator DoAuthenticateNextFrame() {
		// Waits one frame before reporting success.
		yield return null;
		// The id sent with the event is "debug_player", which differs from the "empty_player_id"
		// that PlayerId returns.
		var playerId = "debug_player";
		mAuthenticated = true;
		OnAuthenticationSucceeded(new AuthenticationEventArgs(playerId));
	}

	private void HandleProfilePhotoFailed(string obj) {}
	private void HandleProfilePhotoLoaded(string obj) {}
	private void PlayerAuthenticatedHandler() {}
	private void PlayerAuthenticateFailedHandler(string message) {}
	#endregion
}
