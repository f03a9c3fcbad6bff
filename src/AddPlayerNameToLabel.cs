/*
 * Writes the authenticated player's alias, upper-cased and truncated, into the label: at Start if
 * the player is already logged in, otherwise when AuthenticationSucceeded fires.
 */
using UnityEngine;

public class AddPlayerNameToLabel : CalletorBehaviour
{
	private UILabel mPlayerName;

	/// <summary>
	/// Prevents subscribing twice, since OnEnable runs on every re-enable while detaching happens
	/// only in OnDestroy.
	/// </summary>
	private bool mAttachedToEvents;
	
	protected override void Awake()
	{
		base.Awake();
		mPlayerName = GetComponent<UILabel>();
	}
	
	// Use this for initialization
	void Start()
	{
		if (AuthenticationManager.Get.IsAuthenticated())
		{
			mPlayerName.text = HakitsuManager.TruncateName(AuthenticationManager.Get.PlayerAlias.ToUpper());
		}
	}
	
	void OnEnable()
	{
		AttachToEvents();

	}

	void OnDestroy()
	{
		DetachFromEvents();
	}

	void AttachToEvents()
	{
		if (!mAttachedToEvents)
		{
			AuthenticationManager.Get.AuthenticationSucceeded += HandleAuthenticationSucceeded;
			mAttachedToEvents = true;
		}
	}

	void DetachFromEvents()
	{
		if (mAttachedToEvents)
		{
			AuthenticationManager.Get.AuthenticationSucceeded -= HandleAuthenticationSucceeded;
			mAttachedToEvents = false;
		}
	}

	void HandleAuthenticationSucceeded(object sender, System.EventArgs e)
	{
		string playerAlias = AuthenticationManager.Get.PlayerAlias.ToUpper();
		mPlayerName.text = HakitsuManager.TruncateName(playerAlias);
	}
}
