/*
 * Drives one function icon on the dojo info panel: tap handling, a pulsing highlight, a selected
 * colour and a short flash on selection. Update tracks mouse drags so that a drag does not count
 * as a tap. FixedUpdate runs the flash and clears the same-step selection guard. SetSelected,
 * Enable and Highlight are called from outside to change the icon's look.
 */
using UnityEngine;

public class InfoPanelButton : CalletorBehaviour
{
	static Color sSelectedColor = new Color (0.21568628f, 1f, 0.52156866f, 1f);
	public InfoPanelManager.InfoPanelType infoPanelType;
	Vector3 mPrevMousePos;
	float mDragDist;
	bool mDragged;
	bool mIsSelected;
	/// <summary>
	/// Set by SetSelected and cleared each FixedUpdate, so a click in the same step as a selection
	/// change is ignored.
	/// </summary>
	bool mSelectedThisFrame;
	/// <summary>
	/// Number of flash passes still to play; SetSelected starts it at 2.
	/// </summary>
	int mPlaySelectionEffect;
	
	UISprite mSprite;
	UISprite mHighlightSprite;
	bool mEnabled;
	
	protected override void Awake ()
	{
		base.Awake ();
	}
	
	// Use this for initialization
	void Start ()
	{
		mEnabled = true;
		mSprite = transform.FindChild ("Icon").GetComponent<UISprite>();
		mHighlightSprite = transform.FindChild ("Highlight").GetComponent<UISprite>();	
	}
	
	void Update ()
	{
		if (mHighlightSprite.enabled)
		{
			// Alpha follows |cos(3t)|, going from 1 to 0 and back about every 1.05 seconds.
			Color fadeColour = new Color ( 1f,1f,1f,Mathf.Abs(Mathf.Cos(3*Time.time)));
			mHighlightSprite.color = fadeColour;
		}
		
		if (Input.GetMouseButtonDown (0))
		{
			mDragged = false;
			mDragDist = 0;
			mPrevMousePos = Input.mousePosition;
		}
		else if (Input.GetMouseButton (0))
		{
			// Sums the squared move of each frame. For example, 4 px per frame for 7 frames gives
			// 16 × 7 = 112, which passes the threshold of 100.
			mDragDist += (Input.mousePosition - mPrevMousePos).sqrMagnitude;
			mPrevMousePos = Input.mousePosition;
		}
		else if (Input.GetMouseButtonUp (0))
		{
			if (mDragDist > 100)
			{
				mDragged = true;
			}
		}
	}
	
	void FixedUpdate ()
	{
		
		mSelectedThisFrame = false;
		
		if (mPlaySelectionEffect > 0)
		{
			Color col = mSprite.color;
			// Each pass raises blue by 3 per second and red by 6 per second. Starting from the
			// selected blue of about 0.52, one pass takes about 0.16 seconds.
			col.b += 3.0f * Time.smoothDeltaTime;
			col.r += 6.0f * Time.smoothDeltaTime;
			
			mSprite.color = col;
			
			if (col.b >= 1.0f)
			{
				mPlaySelectionEffect--;
				if (mPlaySelectionEffect > 0)
				{
					mSprite.color = sSelectedColor;
				}
				else if (mIsSelected)
				{
					mSprite.color = sSelectedColor;
				}
				else
				{
					// After the last pass, an unselected button returns to its white or grey
					// enabled look.
					Enable (mEnabled);
				}
			}
		}
	}
	
	void OnClick ()
	{
		if (mSelectedThisFrame || !mEnabled)
		{
			return;
		}
	
		if (!mDragged)
		{
			if (mIsSelected)
			{
				if (DojoManager.Get.CodeFinger)
				{
					CodeFingerManager.Get.EndFunction();
				}
				InfoPanelManager.Get.UnselectFunctionsButtons ();
				NGUITools.PlaySound (InfoPanelManager.Get.hideHelpFX);
			}
			else
			{
				if (DojoManager.Get.CodeFinger == true)
				{
					// In code-finger mode, a function can be started only for a bot owned by the
					// current player.
					if (DojoManager.Get.SelectedBotState.Player == DojoManager.Get.CurrentPlayerId)
					{
						InfoPanelManager.Get.UnselectFunctionsButtons ();
						
						SetSelected (true);
						CodeFingerManager.Get.BeginFunction (infoPanelType);
					}
				}
				else
				{
					string key = string.Empty;
		
					// The Help type matches no case, so the help box gets an empty key.
					switch(infoPanelType)
					{
					case InfoPanelManager.InfoPanelType.Move:
						key = "HP_DOJO_01";
						break;
					case InfoPanelManager.InfoPanelType.Turn:
						key = "HP_DOJO_02";
						break;
					case InfoPanelManager.InfoPanelType.AttackRanged:
						key = "HP_DOJO_03";
						break;
					case InfoPanelManager.InfoPanelType.AttackMelee:
						key = "HP_DOJO_04";
						break;
					case InfoPanelManager.InfoPanelType.Sentry:
						key = "HP_DOJO_05";
						break;					
					case InfoPanelManager.InfoPanelType.Hack:
						key = "HP_DOJO_06";
						break;
					}
					
					HelpManager.Get.ShowHelpMessageBox(key, null);
				}
			}
			
			ChallengeManager.Get.UpdateChallengeHelper();
		}
	}	
	
	public void SetSelected (bool selected)
	{
		if(mIsSelected == selected)
		{
			return;
		}
		
		mSelectedThisFrame = true;
		
		mIsSelected = selected;
		
		if (mIsSelected)
		{
			mHighlightSprite.enabled = false;
			mSprite.color = sSelectedColor;
			mPlaySelectionEffect = 2;
		}
		else if (mPlaySelectionEffect == 0)
		{
			Enable (mEnabled);
		}
	}
	
	public void Highlight (bool active)
	{
		mHighlightSprite.enabled = active;
	}
	
	public void Enable(bool enabled)
	{
		mEnabled = enabled;
		
		if (mEnabled)
		{
			mSprite.color = Color.white;
		}
		else
		{
			mSprite.color = Color.grey;
		}
	}
	
	public bool IsSelected ()
	{
		return mIsSelected;
	}
}
