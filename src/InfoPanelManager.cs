/*
 * Owns the dojo left panel of function buttons, showing it when a bot is selected and hiding it
 * when a core is selected. Start gathers the button list, finds the right-panel Execute and Undo
 * buttons, publishes the singleton and then hides the panel. The static Get stays null until that
 * Start has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfoPanelManager : CalletorBehaviour
{
	public enum InfoPanelType
	{
		Move,
		AttackRanged,
		AttackMelee,
		Turn,
		Sentry,
		Hack,
		Help,
	}

	#region Properties
	
	public GameObject ExecuteButton
	{
		get
		{
			return mExecuteButton;
		}
	}

	public GameObject UndoButton
	{
		get
		{
			return mUndoButton;
		}
	}
	
	public List<InfoPanelButton> FunctionsButtons
	{
		get
		{
			return mFunctionsButtons;
		}
	}

	public static InfoPanelManager Get
	{
		get
		{
			return mInstance;
		}
	}

	#endregion

	#region Variables

	public InfoPanelType CurrentInfoPanelType;

	static InfoPanelManager mInstance = null;

	/// <summary>
	/// Holds one entry per child of LeftPanel/Functions, in child order.
	/// </summary>
	List<InfoPanelButton> mFunctionsButtons;
	GameObject mExecuteButton;
	GameObject mUndoButton;
	
	private const string mExecuteButtonName = "RightPanel/Content/Execute";
	private const string mUndoButtonName = "RightPanel/Content/Undo";
	
	//--------------// left panel variables //--------------//
		//-------------- right panel help text keys --------------//
		private const string mInfoPanelRangedTextID = "DOJO_INFO_PANEL_RANGED_EXAMPLE";
		private const string mInfoPanelMoveTextID = "DOJO_INFO_PANEL_MOVE_EXAMPLE";		
		private const string mInfoPanelTurnTextID = "DOJO_INFO_PANEL_TURN_EXAMPLE";
		private const string mInfoPanelSentryTextID = "DOJO_INFO_PANEL_SENTRY_EXAMPLE";
		private const string mInfoPanelHackTextID = "DOJO_INFO_PANEL_HACK_EXAMPLE";
	
	public AudioClip showHelpFX;
	public AudioClip hideHelpFX;
	private GameObject mLeftPanelGameObject;
		
	#endregion

	#region Game Loop Functions

	protected override void Awake()
	{
		base.Awake();
	}

	// Use this for initialization
	void Start () 
	{
		DojoManager.Get.BotSelected += OnBotSelected;
		DojoManager.Get.CoreSelected += OnCoreSelected;
		
		mExecuteButton = GameObject.Find(mExecuteButtonName);
		mUndoButton = GameObject.Find(mUndoButtonName);
		
		// Found before Hide runs, because GameObject.Find cannot find the panel once it is
		// inactive.
		mLeftPanelGameObject = GameObject.Find("LeftPanel");
		
		Transform functionsTransform = mLeftPanelGameObject.transform.FindChild("Functions");

		mInstance = this;
	
		mFunctionsButtons = new List<InfoPanelButton>();
		foreach (Transform child in functionsTransform)
		{
			mFunctionsButtons.Add(child.GetComponent<InfoPanelButton>());
		}

		// Hide also clears any selection, which needs the button list built just above.
		Hide ();
	}

	public void UnselectFunctionsButtons ()
	{
		// SetSelected returns at once for a button already in the requested state, so unselected
		// buttons are left untouched.
		foreach (InfoPanelButton item in Get.FunctionsButtons)
		{
			item.SetSelected(false);
		}		
	}
	
	private void OnEnable()
	{
		// Start subscribes on the first enable; later enables restore what OnDisable removed.
		if (mFunctionsButtons != null)
		{
			DojoManager.Get.BotSelected += OnBotSelected;
		}
	}

	private void OnDisable()
	{
		// Only BotSelected is removed; the CoreSelected subscription made in Start stays in place
		// while disabled.
		DojoManager.Get.BotSelected -= OnBotSelected;		
	}

	private void OnBotSelected (object sender, BotSelectedArgs e)
	{
		Show();
	}

	private void OnCoreSelected (object sender, CoreSelectedArgs e)
	{
		Hide();
	}
	
	public void Hide ()
	{
		mLeftPanelGameObject.SetActive(false);
		UnselectFunctionsButtons ();
	}
	
	public void Show ()
	{
		mLeftPanelGameObject.SetActive(true);
		ChallengeManager.Get.UpdateChallengeHelper();
	}	

	// Update is called once per frame
	void Update () 
	{
		
	}
	#endregion
}
