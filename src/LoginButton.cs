/*
 * Routes a click on a social login button to the matching LoginScreenHandler action, chosen by the
 * ButtonType set on the inherited SocialButton. The handler comes from the scene object named
 * LoginMenu, found in Awake.
 */
using UnityEngine;

public class LoginButton : SocialButton
{
	private LoginScreenHandler mLoginScreenHandler;

	private readonly string mLoginScreenHandlerGameObjectName = "LoginMenu";

	protected override void Awake()
	{
		base.Awake();

		mLoginScreenHandler = GameObject.Find(mLoginScreenHandlerGameObjectName).GetComponent<LoginScreenHandler>();
	}

	protected override void OnEnable ()
	{
		base.OnEnable();
	}

	protected override void OnDisable ()
	{
		base.OnDisable();
	}

	private void OnClick()
	{
		switch (ButtonType)
		{
		case SocialButtonType.Login:
			mLoginScreenHandler.Login();
			break;
		case SocialButtonType.CreateUser:
			
			mLoginScreenHandler.CreateUser();
			break;
		case SocialButtonType.ResetPassword:
			mLoginScreenHandler.ResetPassword();
			break;
		case SocialButtonType.Facebook:
			// The collider is turned off before the external login starts, so repeat taps do
			// nothing; nothing here turns it back on.
			collider.enabled = false;
			mLoginScreenHandler.Facebook();
			break;
		case SocialButtonType.GameCenter:
			collider.enabled = false;
			mLoginScreenHandler.GameCenter();
			break;
		case SocialButtonType.Avatar:
			mLoginScreenHandler.Avatar();
			break;
		default:
			break;
		}

	}
}
