using UnityEngine;

public class PurchaseCurrencyIcon : CalletorBehaviour
{	
	// holds a reference to the currency icon which we can enable and disable
	private UISprite mCurrencyIcon;
		
	// Assigns the required references on awake.
	protected override void Awake()
	{		
		// assign the sprite
		mCurrencyIcon = gameObject.GetComponent<UISprite>();
		
		base.Awake();
	}
	
	// Start is called just before any of the Update methods is called the first time.
	void Start ()
	{		
	}
	
	// Update is called once per frame.
	void Update ()
	{
	}
	
	/// <summary>
	/// Hiding deactivates the whole object, and ChangeIconByCurrency never shows it again.
	/// </summary>
	public void ShowIcon(bool isShow)
	{
		// activate the game object to hide and show the icon
		gameObject.SetActive(isShow);
	}
	
	/// <summary>
	/// Changes the icon by currency.
	/// </summary>
	/// <param name='spriteName'>
	/// Sprite name.
	/// </param>
	public void ChangeIconByCurrency(string spriteName)
	{
		// if we pass in an empty string we hide the image
		if(string.IsNullOrEmpty(spriteName))
		{
			ShowIcon(false);			
			return;
		}
		
		// sets the sprite as spritename
		// this is set by the enum currency in purchasemanager.cs
		mCurrencyIcon.spriteName = spriteName;
	}
}
