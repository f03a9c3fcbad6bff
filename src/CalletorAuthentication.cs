/*
 * Logs the player into the Calletor backend by email and password, Facebook or Game Center, and
 * keeps the chosen method in a LoginToken so Authenticate() can log in again without input. Every
 * route ends in a CalletorClient user-initialise request, whose reply arrives through the handlers
 * that AttachToEvents subscribes; these fill in the player id, alias and photo and raise
 * AuthenticationSucceeded or AuthenticationFailed. Facebook and Game Center first ask their own
 * managers for an identity using one-shot handlers that unsubscribe themselves on either outcome.
 * Password, email and photo requests go straight to CalletorClient, and most of their result
 * events are forwarded to the client's own events.
 */
using System;
using UnityEngine;

public class CalletorAuthentication : IXPlatformAuthentication {
	private bool mReceivedAuthResponse = false;
	private bool mAuthenticated = false;
	private string mCalletorId;
	private string mPlayerAlias;
	private string mPlayerPhoto;
	private bool mAttachedToEvents = false;
	private LoginToken mLoginToken;
	private bool mCreateToken = false;
	private string mLocalPathToGCPhoto;

	public event AuthenticationManager.AuthenticationEventHandler AuthenticationSucceeded;

	public event CalletorClient.EventHandlerError AuthenticationFailed;
	public event AuthenticationManager.EventHandler PhotoLoaded;
	/// <summary>
	/// These events forward straight to CalletorClient, so subscribers attach to the client itself
	/// and are not removed when this object goes away.
	/// </summary>
	public event CalletorClient.EventHandlerError PhotoLoadedFailed {
		add { CalletorClient.Get.PhotoSetFailed += value; }
		remove { CalletorClient.Get.PhotoSetFailed -= value; }
	}
	public event CalletorClient.EventHandler ChangePasswordSucceeded {
		add { CalletorClient.Get.PasswordChangeSucceeded += value; }
		remove { CalletorClient.Get.PasswordChangeSucceeded -= value; }
	}
	public event CalletorClient.EventHandlerError PasswordChangeFailed {
		add { CalletorClient.Get.PasswordChangeFailed += value; }
		remove { CalletorClient.Get.PasswordChangeFailed -= value; }
	}
	public event CalletorClient.EventHandler CreateUserSucceeded {
		add { CalletorClient.Get.PasswordCreateSucceeded += value; }
		remove { CalletorClient.Get.PasswordCreateSucceeded -= value; }
	}
	public event CalletorClient.EventHandlerError CreateUserFailed {
		add { CalletorClient.Get.PasswordCreateFailed += value; }
		remove { CalletorClient.Get.PasswordCreateFailed -= value; }
	}
	public event CalletorClient.EventHandler ResetPasswordSucceeded {
		add { CalletorClient.Get.PasswordResetSucceeded += value; }
		remove { CalletorClient.Get.PasswordResetSucceeded -= value; }
	}
	public event CalletorClient.EventHandlerError ResetPasswordFailed {
		add { CalletorClient.Get.PasswordResetFailed += value; }
		remove { CalletorClient.Get.PasswordResetFailed -= value; }
	}
	public event CalletorClient.EventHandlerMessage ChangeEmailSucceeded {
		add { CalletorClient.Get.EmailChangeSucceeded += value; }
		remove { CalletorClient.Get.EmailChangeSucceeded -= value; }
	}
	public event CalletorClient.EventHandlerError ChangeEmailFailed {
		add { CalletorClient.Get.EmailChangeFailed += value; }
		remove { CalletorClient.Get.EmailChangeFailed -= value; }
	}

	public string PlayerId {
		get { return mCalletorId; }
	}
	public string PlayerAlias {
		get { return mPlayerAlias; }	
	}
	public string PlayerPhoto {
		get { return mPlayerPhoto; }		
	}
	public bool ReceivedAuthResponse {
		get { return true; }
	}

	public LoginType GetLoginType() {
		// NotSet before any login attempt, after LogOut and after a rejected user-initialise,
		// since each of these leaves the token null.
		if (mLoginToken == null) return LoginType.NotSet;
		return mLoginToken.LoginType;
	}

	public void ChangePassword(string oldPassword, string newPassword) {
		CalletorClient.Get.SendPasswordChange(oldPassword, newPassword);
	}
	public void ChangeEmail(string newEmail, string password) {
		CalletorClient.Get.SendEmailChange(newEmail, password);
	}
	public void LogOut() { 
		// Deleting the stored token makes the next Authenticate() fail at once instead of logging
		// back in; event subscriptions are left in place.
		LoginToken.Delete();
		mLoginToken = null;
		mAuthenticated = false;
		mCalletorId = string.Empty;
		mPlayerAlias = string.Empty;
		mPlayerPhoto = string.Empty;
	}
	public void ResetPassword(string email) { 
		CalletorClient.Get.SendPasswordReset(email);
	}

	public bool Authenticate() { 
		mAuthenticated = false;
		// Clears the Game Center photo path from any earlier attempt so an old path is not
		// uploaded after this login.
		mLocalPathToGCPhoto = string.Empty;
		if (!LoginToken.Exists()) {
			// Failure here is raised synchronously along with returning false; a true result only
			// means a request was sent, and success arrives later through the events.
			OnAuthenticationFailed(new EventArgsWebError(WebError.Unknown, "No login token, can't log in automatically"));
			return false;
		}
		mLoginToken = LoginToken.Read();
		switch (mLoginToken.LoginType) {
		case LoginType.Calletor:
			CalletorClient.Get.SendUserInitialise(mLoginToken.Email, mLoginToken.EncryptedPassword);
			break;
		case LoginType.Facebook:
			// With createToken false, the Facebook success handler only unsubscribes, because the
			// saved FacebookUserData is sent on the next line; a Facebook failure still raises
			// AuthenticationFailed.
			AuthenticateViaFacebook(false);
			CalletorClient.Get.SendUserInitialiseFb(mLoginToken.FacebookUserData);
			break;
		case LoginType.GameCenter:
			// As with Facebook the saved data is sent directly, but a Game Center success still
			// records the local photo path, which is uploaded if it is set before the initialise
			// reply is handled.
			AuthenticateViaGameCenter(false);
			CalletorClient.Get.SendUserInitialiseGC(mLoginToken.GameCenterUserData);
			break;
		default:
			OnAuthenticationFailed(new EventArgsWebError(WebError.Unknown, "CalletorAuthentication.Authenticate - LoginType not recognised"));
			return false;
		}
		return true;
	}
	public void PhotoSet(string pathToJPG) {
		// Subscribes one-shot handlers for this upload; both remove themselves on either outcome,
		// and success stores the returned message as PlayerPhoto.
		CalletorClient.Get.PhotoSetSucceeded += HandlePhotoSetSucceeded;
		CalletorClient.Get.PhotoSetFailed += HandlePhotoSetFailed;
		CalletorClient.Get.SendPhotoSet(pathToJPG);
	}
	public void CreateUser(string email, string password, string username) {
		CalletorClient.Get.SendPasswordCreate(email, password, username);
		// The token is built right away, without waiting for the server's reply to the create
		// request.
		mLoginToken = LoginToken.Create(email, password);
	}
	public void Authenticate(string email, string password) {
		mAuthenticated = false;
		CalletorClient.Get.SendUserInitialise(email, password);
		// Set without waiting for the reply; HandleUserInitialiseFailed clears it again so
		// rejected credentials are not kept in memory.
		mLoginToken = LoginToken.Create(email, password);
	}
	public void AuthenticateViaFacebook(bool createToken) {
		mCreateToken = createToken;
		SocialManager.Get.FbIdSucceeded += HandleFbIdSucceeded;
		SocialManager.Get.FbIdFailed += HandleFbIdFailed;
		SocialManager.Get.FbSendIdRequest();
	}	
	public void AuthenticateViaGameCenter(bool createToken) {
		mCreateToken = createToken;
		GcManager.Get.GCAuthSucceeded += HandleGCAuthSucceeded;
		GcManager.Get.GCAuthFailed += HandleGCAuthFailed;
		GcManager.Get.Authenticate();
	}
	public bool IsAuthenticated() { 
		return mAuthenticated;
	}

	public void AttachToEvents() {
		// Guarded by mAttachedToEvents so repeated calls subscribe only once; until these handlers
		// are attached, no login route can complete.
		if (!mAttachedToEvents) {
			CalletorClient.Get.UserInitialiseSucceeded += HandleUserInitialiseSucceeded;
			CalletorClient.Get.UserInitialiseFailed += HandleUserInitialiseFailed;
			mAttachedToEvents = true;
		}
	}
	public void DetachFromEvents() {
		if (mAttachedToEvents) {
			CalletorClient.Get.UserInitialiseSucceeded -= HandleUserInitialiseSucceeded;
			CalletorClient.Get.UserInitialiseFailed -= HandleUserInitialiseFailed;
			mAttachedToEvents = false;
		}
	}		

	// EventHandlers
	private void HandlePhotoSetFailed(object sender, EventArgsWebError e) {
		CalletorClient.Get.PhotoSetSucceeded -= HandlePhotoSetSucceeded;
		CalletorClient.Get.PhotoSetFailed -= HandlePhotoSetFailed;
	}
	private void HandlePhotoSetSucceeded(object sender, EventArgsMessage e) {
		CalletorClient.Get.PhotoSetSucceeded -= HandlePhotoSetSucceeded;
		CalletorClient.Get.PhotoSetFailed -= HandlePhotoSetFailed;
		mPlayerPhoto = e.Message;
	}
	private void HandleFbIdFailed(object sender, EventArgsMessage e) {
		SocialManager.Get.FbIdSucceeded -= HandleFbIdSucceeded;
		SocialManager.Get.FbIdFailed -= HandleFbIdFailed;
		OnAuthenticationFailed(new EventArgsWebError(WebError.Unknown, e.Message));
	}
	private void HandleFbIdSucceeded(object sender, EventArgsFacebookUserData e) {
		SocialManager.Get.FbIdSucceeded -= HandleFbIdSucceeded;
		SocialManager.Get.FbIdFailed -= HandleFbIdFailed;
		// Only a fresh login with createToken true builds a token and sends initialise here; the
		// automatic path in Authenticate() sends the saved data itself.
		if (mCreateToken) {
			mLoginToken = LoginToken.CreateFromFacebook(e.FacebookUserData);
			CalletorClient.Get.SendUserInitialiseFb(e.FacebookUserData);
		}
	}
	private void HandleGCAuthFailed(object sender, EventArgsMessage e) {
		GcManager.Get.GCAuthSucceeded -= HandleGCAuthSucceeded;
		GcManager.Get.GCAuthFailed -= HandleGCAuthFailed;
		OnAuthenticationFailed(new EventArgsWebError(WebError.Unknown, e.Message));
	}
	private void HandleGCAuthSucceeded(object sender, EventArgsGameCenterUserData e) {
		GcManager.Get.GCAuthSucceeded -= HandleGCAuthSucceeded;
		GcManager.Get.GCAuthFailed -= HandleGCAuthFailed;
		if (mCreateToken) {
			mLoginToken = LoginToken.CreateFromGameCenter(e.GameCenterUserData);
			CalletorClient.Get.SendUserInitialiseGC(e.GameCenterUserData);
		}
		// A Game Center photo path is remembered only when one is given, so it can be uploaded
		// after the Calletor login succeeds.
		if (e.GameCenterUserData.LocalPathToPhoto != null && !e.GameCenterUserData.LocalPathToPhoto.Equals(string.Empty)) {
			mLocalPathToGCPhoto = e.GameCenterUserData.LocalPathToPhoto;
		}
	}
	private void HandleUserInitialiseSucceeded(object sender, EventArgsUserInitialise e) {
		mCalletorId = e.CalletorId;
		mPlayerAlias = e.Username;
		mPlayerPhoto = e.PhotoUrl;
		if (!string.IsNullOrEmpty(mLocalPathToGCPhoto)) {
			// The photo upload starts before mAuthenticated is set and before subscribers are
			// told; when it succeeds it replaces the photo URL just stored.
			this.PhotoSet(mLocalPathToGCPhoto);
		}
		mAuthenticated = true;
		// For Game Center logins this maps the Game Center id to the new Calletor id through
		// PlayerManager; it reads mLoginToken, so a token must be set by the time the reply is
		// handled.
		UpdatePlayerXML();
		OnAuthenticationSucceeded(new AuthenticationEventArgs(e.CalletorId));
	}
	private void UpdatePlayerXML() {
		if (mLoginToken.LoginType == LoginType.GameCenter) {
			PlayerManager.Get.UpdateGCIDtoCalletorID(mLoginToken.GameCenterUserData.Id, mCalletorId);
		}
	}
	private void HandleUserInitialiseFailed(object sender, EventArgsWebError e) {
		// Only the in-memory token is dropped, so GetLoginType returns NotSet; the stored token is
		// not deleted here.
		mLoginToken = null;
		OnAuthenticationFailed(e);
	}
	private void OnAuthenticationSucceeded(AuthenticationEventArgs e) {
		if (AuthenticationSucceeded != null) AuthenticationSucceeded(this, e);
	}
	private void OnAuthenticationFailed(EventArgsWebError e) {
		if (AuthenticationFailed != null) AuthenticationFailed(this, e);
	}
	private void OnPhotoLoaded(EventArgs e) {
		if (PhotoLoaded != null) PhotoLoaded(this, e);
	}
}
