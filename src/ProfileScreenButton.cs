/*
 * Runs a password or email change on the profile screen when the button is clicked, via the
 * ProfileScreenHandler found in Awake. OnClick clears old validation text and asks the handler to
 * do the change. If the handler accepts, the button's collider is switched off and it subscribes
 * to the matching success and failure events on AuthenticationManager. The result handlers undo
 * both steps.
 */
using UnityEngine;

//a button that does some thing in my parent profile screen
public class ProfileScreenButton : CalletorBehaviour
{
	/// <summary>
	/// Chooses which branch OnClick takes; None hits the default case, so a click only clears the
	/// validation text.
	/// </summary>
	public enum ProfileButtonType
	{
		None,
		ChangePassword,
        ChangeEmail
	}

	public ProfileButtonType CurrentProfileButtonType;
    private ProfileScreenHandler mProfileScreenHandler;

    protected override void Awake()
    {
        base.Awake();
        // If no object named ProfileInformation exists, Find returns null and this line throws,
        // leaving mProfileScreenHandler unset.
        mProfileScreenHandler = GameObject.Find("ProfileInformation").GetComponent<ProfileScreenHandler>();
    }

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
	}

    void OnClick()
    {
        mProfileScreenHandler.ClearValidationText();

        switch (CurrentProfileButtonType)
        {
            default:
                break;
            case ProfileButtonType.ChangePassword:
                
                // A false result means the handler refused the change, so the collider stays
                // enabled and no events are subscribed.
                if (!mProfileScreenHandler.ChangePassword())
                {
                    return;
                }

                // Turning off the collider blocks more clicks until a success or failure handler
                // turns it back on.
                collider.enabled = false;

                // Both events are added together because each result handler removes both, so the
                // next click starts with no subscriptions.
                AuthenticationManager.Get.ChangePasswordSucceeded += HandleAuthenticationManagerGetChangePasswordSucceeded;
                AuthenticationManager.Get.PasswordChangeFailed += HandleAuthenticationManagerGetPasswordChangeFailed;
                break;

            case ProfileButtonType.ChangeEmail:

                if (!mProfileScreenHandler.ChangeEmail())
                {
                    return;
                }

                collider.enabled = false;

                AuthenticationManager.Get.ChangeEmailSucceeded += HandleAuthenticationManagerGetChangeEmailSucceeded;
                AuthenticationManager.Get.EmailChangeFailed += HandleAuthenticationManagerGetEmailChangeFailed;
                break;
        }
    }

    /// <summary>
    /// Whichever result event fires first removes both handlers, so the other cannot run later for
    /// the same request.
    /// </summary>
    private void HandleAuthenticationManagerGetEmailChangeFailed(object sender, EventArgsWebError e)
    {
        AuthenticationManager.Get.ChangeEmailSucceeded -= HandleAuthenticationManagerGetChangeEmailSucceeded;
        AuthenticationManager.Get.EmailChangeFailed -= HandleAuthenticationManagerGetEmailChangeFailed;

        collider.enabled = true;
    }

    private void HandleAuthenticationManagerGetChangeEmailSucceeded(object sender, EventArgsMessage e)
    {
        AuthenticationManager.Get.ChangeEmailSucceeded -= HandleAuthenticationManagerGetChangeEmailSucceeded;
        AuthenticationManager.Get.EmailChangeFailed -= HandleAuthenticationManagerGetEmailChangeFailed;

        collider.enabled = true;
    }

    private void HandleAuthenticationManagerGetPasswordChangeFailed(object sender, EventArgsWebError e)
    {
        AuthenticationManager.Get.ChangePasswordSucceeded -= HandleAuthenticationManagerGetChangePasswordSucceeded;
        AuthenticationManager.Get.PasswordChangeFailed -= HandleAuthenticationManagerGetPasswordChangeFailed;

        collider.enabled = true;
    }

    private void HandleAuthenticationManagerGetChangePasswordSucceeded(object sender, System.EventArgs e)
    {
        AuthenticationManager.Get.ChangePasswordSucceeded -= HandleAuthenticationManagerGetChangePasswordSucceeded;
        AuthenticationManager.Get.PasswordChangeFailed -= HandleAuthenticationManagerGetPasswordChangeFailed;

        collider.enabled = true;
    }
}
