/*
 * Coordinates the on-screen help points. Awake loads a text asset of help-point records and
 * indexes their text ids by point id. HelpPoint objects and screen blockers register with this
 * manager, and CurrentActiveHelpScreen, set from outside, chooses which points
 * ShowHelpPointsRelatedToCurrentScreen turns on. Selecting a point calls ShowHelpMessageBox, which
 * hides the other points, shows the text and subscribes HandleClosedPopup. That handler then hides
 * the point and the blockers and unlocks the dojo camera's inputs.
 */
using UnityEngine;

using P31RestKit.MiniJSON;
using P31RestKit.PurchaseBackend.PurchasableItems;

public class HelpManager : CalletorBehaviour
{
	public enum HelpScreens
	{
		NotSet = -1,
		Lobby,
		Challenge,
		CodingLevel,
		ArenaSelect,
		DojoArena,
		ChopShop
	}
	
	const string cFileName = "MarketPlace/HelpPointSaveData";

	/// <summary>
	/// Registered help points, keyed by their UniqueId.
	/// </summary>
	System.Collections.Generic.Dictionary <string, HelpPoint> mHelpPointTable;
	/// <summary>
	/// Text ids loaded from the resource, keyed by help point id.
	/// </summary>
	System.Collections.Generic.Dictionary <string, HelpPointSaveData> mRefereanceTable;
	HelpPointsSaveData mHelpSaveData;
	
	HelpScreens mCurrentActiveHelpScreen = HelpScreens.NotSet;
	
	HelpPoint mCurrentMessageHelpPoint;
	
	System.Collections.Generic.List<HelpPointScreenBlocker> mListOfScreenBlockers;
	
	public HelpScreens CurrentActiveHelpScreen
	{
		get
		{
			return mCurrentActiveHelpScreen;
		}
		set
		{
			mCurrentActiveHelpScreen = value;
		}
	}

	static HelpManager mIns;

	public static HelpManager Get
	{
		get
		{
			return mIns;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		mHelpPointTable = new System.Collections.Generic.Dictionary<string, HelpPoint>();
		
		// Assigned without a check, so the most recently woken HelpManager becomes the instance.
		HelpManager.mIns = this;
		
		TextAsset asset = (TextAsset)Resources.Load(cFileName, typeof(TextAsset));
		mHelpSaveData =	Serialization.DeserialiseFromTextAsset<HelpPointsSaveData>(asset);
		
		mRefereanceTable = new System.Collections.Generic.Dictionary <string, HelpPointSaveData>();
		foreach(HelpPointSaveData _savedDataPoint in mHelpSaveData.HelpPointDataList)
		{
			// Dictionary.Add throws if two records share a HelpPointId, so the ids in the resource
			// must be unique.
			mRefereanceTable.Add(_savedDataPoint.HelpPointId, _savedDataPoint);
		}
		
		mListOfScreenBlockers = new System.Collections.Generic.List<HelpPointScreenBlocker>();
	}
	
	public void HideActiveHelpPoints()
	{
		// Hides every registered point, whatever screen it belongs to.
		foreach (System.Collections.Generic.KeyValuePair <string, HelpPoint> _helpPointPair in mHelpPointTable)
		{
			_helpPointPair.Value.ActivatehelpPoint(false);
		}
		
		// Camera inputs are unlocked only when the help being hidden belongs to the dojo arena.
		if(mCurrentActiveHelpScreen == HelpScreens.DojoArena && DojoCameraManager.Get() != null)
		{
			DojoCameraManager.Get().UnLockInputs();
		}
	}

	public void OnLevelWasLoaded (int level)
	{
	}

	public void  ShowHelpPointsRelatedToCurrentScreen ()
	{
		Debug.Log("Show Help pop Ups " + mHelpPointTable.Count);
		
		foreach (System.Collections.Generic.KeyValuePair <string, HelpPoint> _helpPointPair in mHelpPointTable) 
		{
			// Only points whose screen type matches the current help screen are shown.
			if(_helpPointPair.Value.ScreenType != mCurrentActiveHelpScreen)
			{
				continue;
			}

			// The HP_DOJO_15 point is shown only in a challenge match, when a ChallengeConfig
			// exists.
			if(_helpPointPair.Key == "HP_DOJO_15" && DojoManager.Get.aMatchDataDoNotUse.MatchConfig.ChallengeConfig == null)
			{
				continue;
			}
			
			_helpPointPair.Value.ActivatehelpPoint(true);
		}

		foreach (HelpPointScreenBlocker _blockerObject in mListOfScreenBlockers) 
		{
			_blockerObject.ActivateBlocker(true);
		} 
		
		if(mCurrentActiveHelpScreen == HelpScreens.DojoArena && DojoCameraManager.Get() != null)
		{
			// In the arena the camera is reset to a fixed view and the selection icon is shown.
			DojoCameraManager.Get().ResetCamToKeyBoardDownCamAndPosition();
			DojoManager.Get.ActivateSelectionIcon();
		}
	}

	public void ShowHelpMessageBox(string _uniqueId, HelpPoint _point)
	{
		bool contains = mRefereanceTable.ContainsKey(_uniqueId);
		// An id with no loaded record is ignored: nothing is hidden and no popup is shown.
		if (!contains)
		{
			return;
		}

		string defaultTextId = mRefereanceTable[_uniqueId].DefaultTextId;
		string textCurrent = TextManager.Get.RequestText(defaultTextId);

		HideAllHelpPointsExcept(_uniqueId);
		
		mCurrentMessageHelpPoint = _point;
		// The handler is subscribed before the box is shown, so closing it always restores the
		// points, blockers and camera.
		MessageBox.ClosedPopup += HandleClosedPopup;

		switch (_uniqueId)
		{
			// The two weapon points build their text from the selected bot's weapons instead of
			// using the default text.
			case "HP_DOJO_03":
				MessageBox.Show (GetRangedWeaponText(), true, false, new Vector3(0,0,0), MessageBox.Anchor.Center, 600, 240);		
				break;

			case "HP_DOJO_04":
				MessageBox.Show (GetMeleeWeaponText(), true, false, new Vector3(0,0,0), MessageBox.Anchor.Center, 600, 240);		
				break;

			case "HP_DOJO_15":
				// HP_DOJO_15 shows no message box; it hides every point and opens the challenge
				// briefing.
				HideAllHelpPoints ();
				if (DojoManager.Get.aMatchDataDoNotUse.MatchConfig.ChallengeConfig == null)
				{
					return;	
				}
			
				ContextMenuManager.Get().ButtonShowBriefing();		
				break;

			default:
				MessageBox.Show (textCurrent, true, false, new Vector3(0,0,0), MessageBox.Anchor.Center, 600, 240);		
				break;
		}	

	}
	
	public void RemoveAllScreenBlockers()
	{
		foreach (HelpPointScreenBlocker _blockerObject in mListOfScreenBlockers) 
		{
			// Unlike HandleClosedPopup, this turns off the blockers' GameObjects and forgets them,
			// so they must register again.
			_blockerObject.gameObject.SetActive(false);
		} 
		mListOfScreenBlockers.Clear();
	}

	public void UnregisterBlocker(HelpPointScreenBlocker _blocker)
	{		
		bool contains = mListOfScreenBlockers.Contains(_blocker);
		if (contains)
		{
			mListOfScreenBlockers.Remove(_blocker);
		}	
	}

	public void RegisterBlocker(HelpPointScreenBlocker _blocker)
	{
		// Registering the same blocker twice has no effect.
		bool contains = mListOfScreenBlockers.Contains(_blocker);
		if (!contains)
		{
			mListOfScreenBlockers.Add(_blocker);
		}
	}

	public void RegisterHelpPoint(HelpPoint point)
	{
		// The table is created here if needed, so a point can register even when this is the first
		// access.
		if(mHelpPointTable == null)
		{
			mHelpPointTable = new System.Collections.Generic.Dictionary<string, HelpPoint>();
		}

		// A second point with the same UniqueId is ignored, and the first one registered stays.
		bool contains = mHelpPointTable.ContainsKey(point.UniqueId);
		if(!contains)
		{
			mHelpPointTable.Add(point.UniqueId, point);
		}
	}
	
	public void UnRegisterHelpPoint(HelpPoint helpPoint)
	{
		string key = helpPoint.UniqueId;
		if (mHelpPointTable.ContainsKey(key))
		{
			mHelpPointTable.Remove (key);
		}
	}
	
	string GetRangedWeaponText()
	{
		// The first weapon function's name fills the example text, so the weapon must have at
		// least one function.
		string examplePowerFunction = string.Format(TextManager.Get.RequestText("DOJO_INFO_PANEL_RANGED_EXAMPLE"), DojoManager.Get.SelectedBotState.Weapon.WeaponFunctions[0].FunctionName);	
		Weapon weapon = DojoManager.Get.SelectedBotState.Weapon;
		WeaponMetaData weaponMetaData = PurchaseManager.Get.FindWeaponByPrefabName(weapon.ModelName);
		string weaponDescription = weaponMetaData.FetchStatDescription();
		string weaponString = string.Format(TextManager.Get.RequestText(weaponMetaData.InfoPanelWeaponTextId), TextManager.Get.RequestText(weaponMetaData.DisplayNameTextId), "fires");
		// The message is the stat description, a blank line, the weapon sentence with the verb
		// "fires", then the example.
		string sumText = weaponDescription + "\n\n" + weaponString + " " + examplePowerFunction;
		return sumText;
	}
	
	string GetMeleeWeaponText()
	{
		string examplePowerFunction = string.Format(TextManager.Get.RequestText("DOJO_INFO_PANEL_RANGED_EXAMPLE"), DojoManager.Get.SelectedBotState.RightHandWeapon.WeaponFunctions[0].FunctionName);
		Weapon weapon = DojoManager.Get.SelectedBotState.RightHandWeapon;
		WeaponMetaData weaponMetaData = PurchaseManager.Get.FindWeaponByPrefabName(weapon.ModelName);
		string weaponDescription = weaponMetaData.FetchStatDescription();
		string weaponString = string.Format(TextManager.Get.RequestText(weaponMetaData.InfoPanelWeaponTextId), TextManager.Get.RequestText(weaponMetaData.DisplayNameTextId), "attacks");
		string sumText = weaponDescription + "\n\n" + weaponString + " " + examplePowerFunction;
		return sumText;
	}

	void HandleClosedPopup (object sender, System.EventArgs e)
	{
		if (mCurrentMessageHelpPoint != null)
		{
			mCurrentMessageHelpPoint.ActivatehelpPoint(false);
		}
		
		// Unsubscribes itself, so each shown help message triggers this cleanup once.
		MessageBox.ClosedPopup -= HandleClosedPopup;
		
		foreach (HelpPointScreenBlocker _blockerObject in mListOfScreenBlockers) 
		{
			// The blockers are only deactivated here, so they stay registered for the next time
			// help is shown.
			_blockerObject.ActivateBlocker(false);
		} 
		
		if(mCurrentActiveHelpScreen == HelpScreens.DojoArena && DojoCameraManager.Get() != null)
		{
			DojoCameraManager.Get().UnLockInputs();
		}
	}

	void HideAllHelpPointsExcept(string pointId)
	{
		foreach (System.Collections.Generic.KeyValuePair <string, HelpPoint> _helpPointPair in mHelpPointTable) 
		{
			if(!_helpPointPair.Key.Equals(pointId))
			{
				_helpPointPair.Value.ActivatehelpPoint(false);
			}		
		}	
	}
	
	void HideAllHelpPoints()
	{
		foreach (System.Collections.Generic.KeyValuePair <string, HelpPoint> _helpPointPair in mHelpPointTable) 
		{
			_helpPointPair.Value.ActivatehelpPoint(false);		
		}
	}
}
