/*
 * Turns the button's collider back on once authentication finishes, whether it succeeded or
 * failed, so the button takes clicks again. The two handlers are added on enable and removed on
 * disable. mAttachedToEvents guards both steps, so a repeated call neither adds nor removes them
 * twice.
 */
using UnityEngine;

public class SocialButton : CalletorBehaviour 
{
	public enum SocialButtonType
	{          
        None,
        Login,
        CreateUser,
        ResetPassword,
        Facebook,
        Avatar,
        GameCenter,
        SearchFriends,
        AddFacebookFriend,
        AddGameCenterFriend
	}
   
	public SocialButtonType ButtonType;

    protected bool mAttachedToEvents;

	protected override void Awake()
	{
		base.Awake ();
	}
	
    protected virtual void OnEnable()
    {
        if(mAttachedToEvents)
        {
            return;
        }

        AuthenticationManager.Get.AuthenticationFailed += HandleAuthenticationManagerGetAuthenticationFailed;
        AuthenticationManager.Get.AuthenticationSucceeded += HandleAuthenticationManagerGetAuthenticationSucceeded;

        mAttachedToEvents = true;
    }  

    protected virtual void OnDisable()
    {
        if(!mAttachedToEvents)
        {
            return;
        }

        AuthenticationManager.Get.AuthenticationFailed -= HandleAuthenticationManagerGetAuthenticationFailed;
        AuthenticationManager.Get.AuthenticationSucceeded -= HandleAuthenticationManagerGetAuthenticationSucceeded;

        mAttachedToEvents = false;
    }

   

    /// <summary>
    /// Re-enabling the legacy collider shortcut lets the button receive clicks again; the failure
    /// handler below does the same.
    /// </summary>
    protected void HandleAuthenticationManagerGetAuthenticationSucceeded (object sender, AuthenticationEventArgs e)
    {
        collider.enabled = true;
    }

    protected void HandleAuthenticationManagerGetAuthenticationFailed(object sender, EventArgsWebError e)
    {
        collider.enabled = true;
    }
}
