/*
 * Drives one shop button that shows a price, an equip or equipped label, or a locked label, and
 * reports its current mode when clicked. Each Activate call and LockedButton sets the label, the
 * currency icon and the mode, shows the button, and sets the padlock overlay on the load-out stats
 * display through SetActiveLockMode. Awake finds the CreditIcon and LblAmount children and hides
 * the button until one of those calls is made.
 */
using UnityEngine;

public class BtnBuyOrEquip : CalletorBehaviour 
{
	public enum ActiveButtonType {NotSet = 0, Buy, Equip, Equiped, Locked, }
	
	private const string cEquipeTextId = "CHOPSHOP_BUTTONTEXT_EQUIPE";
	private const string cEquippedTextId = "CHOPSHOP_BUTTONTEXT_EQUIPPED";
	private const string cLockedTextId = "CHOPSHOP_BUTTONTEXT_LOCKED";
	
	//* private class stuff.
	private UISprite mCreditIcon;
	private UILabel mLblAmount;
	private BtnBuyOrEquip.ActiveButtonType mActiveType;
	
	private UIButton uiButton;
	
	//* Class method.	
	protected override void Awake ()
	{ 
	    base.Awake();
		Transform tTmpTrm;
		
		tTmpTrm =  this.transform.FindChild("CreditIcon");
		mCreditIcon = tTmpTrm.GetComponent<UISprite>();
		
		tTmpTrm =  this.transform.FindChild("LblAmount");
		mLblAmount = tTmpTrm.GetComponent<UILabel>();

		this.mActiveType = ActiveButtonType.NotSet;
		this.gameObject.SetActive(false);
		
		uiButton = this.GetComponent<UIButton>();
	} 	
	
	
	public void ActivateEquipedButton()
	{ 
		mLblAmount.text = TextManager.Get.RequestText(cEquippedTextId);
		mCreditIcon.gameObject.SetActive(false);
		mActiveType = ActiveButtonType.Equiped;
		this.gameObject.SetActive(true);
		this.SetActiveLockMode(false);
		
		
	}
	
	public void ActivateEquipButton()
	{ 
		mLblAmount.text = TextManager.Get.RequestText(cEquipeTextId);
		mCreditIcon.gameObject.SetActive(false);
		mActiveType = ActiveButtonType.Equip;
		this.gameObject.SetActive(true);
		this.SetActiveLockMode(false);
		
	}
	
	public void ActivateBuy(string price)
	{ 
		mLblAmount.text = price;
		mCreditIcon.gameObject.SetActive(true);
		mActiveType = ActiveButtonType.Buy;
		this.gameObject.SetActive(true);
		this.SetActiveLockMode(false);
			
	}
	
	public void LockedButton (string unlockRequierment)
	{
		this.mActiveType = ActiveButtonType.Locked;
		this.mLblAmount.text = TextManager.Get.RequestText(cLockedTextId);
		
		this.mCreditIcon.gameObject.SetActive(false);
		this.gameObject.SetActive(true); 
		
		// Only the locked state turns the padlock on; every Activate call passes false and clears
		// it.
		this.SetActiveLockMode(true, unlockRequierment);
	}
	
	public void ActivateBuy(uint price, Currency cur)
	{ 
	
		// A currency other than these two keeps the icon's previous sprite and visibility.
		if(cur == Currency.CodingCredits)
		{
			mCreditIcon.spriteName = "IconCoins";
			mCreditIcon.gameObject.SetActive(true);
		}
		else if(cur == Currency.Iap)
		{ 
			mCreditIcon.spriteName = "IconBytes";
			mCreditIcon.gameObject.SetActive(true );
		}
		
		mLblAmount.text = price.ToString();
		mActiveType = ActiveButtonType.Buy;
		this.gameObject.SetActive(true);
		this.SetActiveLockMode(false);
	}
	
	
	
	public void SetEnable(bool value)
	{ 
		uiButton.isEnabled = value;	
		
	}
	
	
	private void SetActiveLockMode(bool state, string unlockRequierment = "")
	{    
		// A null or empty requirement is passed on as an empty string.
		if(unlockRequierment != null && !unlockRequierment.Equals(string.Empty))
		{ 
			GUILoadOutSectionHandler.Get.StatsDisplay.SetPadLockOverIcon(state, unlockRequierment);
		}
		else
		{
			GUILoadOutSectionHandler.Get.StatsDisplay.SetPadLockOverIcon(state, string.Empty);
		}
	}
	
	protected void OnClick()
	{
		// The handler gets the mode set by the last Activate call or LockedButton, so it can tell
		// buying from equipping.
		GUILoadOutSectionHandler.Get.BuyOrEquipButtonPressed(mActiveType);	
	}
}
