using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;
using System;

/// <summary>
/// Persistent singleton that owns menu navigation state, the current and pending match, scene
/// loading and pass-through access to the player's save data.
/// </summary>
public class HakitsuManager : CalletorBehaviour
{
	public enum Scene
	{
		NotSet,
		Menu,
		Dojo,
		ChopShop,
		MarketPlace,
		Loading,
	};
	
	public enum GameMode
	{
		NotSet,
		NetworkPlay,
		PassAndPlay,	
	};

	// The int value indexes the challenge menu's groups (0 bootcamp, 1 combat, 2 stealth).
	public enum ChallengeGroupStars_ContainerType { ONE_STAR, TEN_STARS, THIRTEEN_STARS }

	public const uint MinimumTurnsForCodingCredits = 6;

	public const uint CodingCreditsVictoryAward = 100;
	public const uint CodingCreditsDefeatAward = 50;

	public const uint CodingCreditsChallengeAward = 50;
	public const uint CodingCreditsBasicChallengesCompleted = 500;

	/// <summary>
	/// Indexed by the integer value of CodingStyle, so this order must match the enum; a value past
	/// the last entry throws.
	/// </summary>
	private static readonly string[] CodingStyleNames =
	{
		"CODING_LEVEL_NOT_SET",
		"CODING_LEVEL_HACKER_NAME",
		"CODING_LEVEL_CODER_NAME",
		"CODING_LEVEL_JUNIOR_CODER_NAME",
		"CODING_LEVEL_BEGINNER_NAME"
	};

	public const int MaxNameLength = 9;
	private static HakitsuManager mInstance = null;
	
	static int sFrameCount;

	bool mNeedSceneInit = false;
	bool mNeedSceneInitInNextLoad = false;
	
	private Menu.MenuType mPreviousMenu = Menu.MenuType.LoginMenu;
	private Menu.MenuType mCurrentMenu = Menu.MenuType.LoginMenu;
	private Stack mPreviousMenuStack;
	private MatchData mNewMatchData;
	private MatchData mMatchData;
	const string mLoadingScreenSceneName = "SlimLoadingScene";
	const int mNumBots = 4;
	string mLevelToLoad;
	bool mTriggerAskForReview = false;
	bool mTriggerConditionalAskForReview = false;
	
	/// <summary>
	/// Squared distance, so comparisons skip a square root: 100 means a drag of 10 units.
	/// </summary>
	public const float MinDragDistSq = 100.0f;

	public const string WEB_ERROR_HTTP = "WEB_ERROR_HTTP";
	public const string WEB_ERROR_DESERIALISATION = "WEB_ERROR_DESERIALISATION";
	public const string WEB_ERROR_CONNECT_TO_INTERNET = "WEB_ERROR_CONNECT_TO_INTERNET";
	public const string WEB_ERROR_USER_NAME_EXISTS = "WEB_ERROR_USER_NAME_EXISTS";
	public const string WEB_ERROR_USER_ALREADY_EXISTS = "WEB_ERROR_USER_ALREADY_EXISTS";
	public const string WEB_ERROR_USER_IS_NOT_ACCEPTABLE = "WEB_ERROR_USER_IS_NOT_ACCEPTABLE";
	public const string WEB_ERROR_PASSWORD_DOESNT_MATCH = "WEB_ERROR_PASSWORD_DOESNT_MATCH";
	public const string WEB_ERROR_ADDRESS_IS_INVALID = "WEB_EMAIL_ADRESS_IS_INVALID";

	private static Vector2 mOriginalResolution = new Vector2(1024.0f, 768.0f);
	
	/// <summary>
	/// Returns true only when one of the three generic web errors was shown; any other error is
	/// left for the caller to report.
	/// </summary>
	public static bool ShowGenericErrorMessages(WebError errorId)
	{
		switch (errorId)
		{
	      	case WebError.Http:
				MessageBox.Show(TextManager.Get.RequestText(WEB_ERROR_CONNECT_TO_INTERNET), true, false, Vector3.zero, MessageBox.Anchor.Center, 600, 180);
				return true;

		 	case WebError.Unknown:
				MessageBox.Show(TextManager.Get.RequestText(WEB_ERROR_HTTP), true, false, Vector3.zero, MessageBox.Anchor.Center, 600, 180);
				return true;

		 	case WebError.Deserialisation:
				MessageBox.Show(TextManager.Get.RequestText(WEB_ERROR_DESERIALISATION), true, false, Vector3.zero, MessageBox.Anchor.Center, 600, 180);
				return true;
		}
		
		return false;
	}

	public static Vector2 OriginalResolution
	{
		get { return mOriginalResolution; }
	}
	public static string VersionNumber
	{
		get { return "1.0.7"; }
	}

	public static HakitsuManager Get
	{
		get { return mInstance; }
	}

	public static string GetCodingStyleName(CodingStyle codingStyle)
	{
		return TextManager.Get.RequestText(CodingStyleNames[(int)codingStyle]);
	}
	
	/// <summary>
	/// Unlisted styles, including the unset one, fall back to a multiplier of 1.
	/// </summary>
	public static uint GetMultiplier(CodingStyle codingStyle)
	{
		switch(codingStyle)
		{
			case CodingStyle.CodeFinger:
				return 1;
			case CodingStyle.AutoCompleteBoost:
				return 2;
			case CodingStyle.AutoComplete:
				return 3;
			case CodingStyle.FreeCoding:
				return 4;
			default:
				return 1;			
		}
	}

	public bool SetPlayerPurchaseAdEnable
	{
		set { PlayerManager.Get.CurrentSaveData.AreAdsEnabled = value; }
	}

	public string LevelToLoad
	{
		get { return mLevelToLoad; }
	}
	
   public GameMode CurrentGameMode
   	{
   		// Reads NotSet before save data exists, but the setter has no such guard and needs save
   		// data loaded.
   		get { return (PlayerManager.Get.CurrentSaveData != null) ? PlayerManager.Get.CurrentSaveData.CurrentGameMode : GameMode.NotSet; }
   		set { PlayerManager.Get.CurrentSaveData.CurrentGameMode = value; }
   	}

	public static int NumBots
	{
       	get { return mNumBots; }
	}

	int mPreviousChallengeContainer;
	public int PreviousChallengeContainer
	{
		get { return mPreviousChallengeContainer; }
		set { mPreviousChallengeContainer = value; }
	}

	public Menu.MenuType PreviousMenu
	{
		get { return mPreviousMenu; }
		set { mPreviousMenu = value; }
	}

	public static int FrameCount
	{
		get { return sFrameCount; }
	}

	public static bool RunningOnDevice
	{
		get { return !Application.isEditor; }
	}

	public Stack PreviousMenuStack
	{
		get { return mPreviousMenuStack; }
	}

	public Menu.MenuType CurrentMenu
	{
		get { return mCurrentMenu; }
		set { mCurrentMenu = value; }
	}

	public MatchData CurrentMatchData
	{
		get {return mMatchData;}
	}

	public bool GotMatchData()
	{
		if (mMatchData == null)
		{
			return false;	
		}
		return true;
	}

	public bool IsMatchMaking { get; set; }

	public string PassAndPlayFilename
	{
		get { return CalletorPath.Combine(Application.persistentDataPath, "PassAndPlay.xml"); }
	}

    public string OldMatchesDeletedFilename
    {
        get { return CalletorPath.Combine(Application.persistentDataPath, "OldMatchesDeleted"); }
    }

	public int LastCompatibleMatchVersion
	{
		get { return PlayerManager.Get.CurrentSaveData.LastCompatibleMatchVersion; }
		set { PlayerManager.Get.CurrentSaveData.LastCompatibleMatchVersion = value; }
	}

	public int FetchNumberOfBots()
	{
		return NumBots;
	}

	protected override void Awake()
	{
		Debug.Log("HakitsuManager.Awake()");
		
		base.Awake();

		// A second copy arrives when a scene holding this object is loaded again; it destroys
		// itself so the first instance and its state survive.
		if(HakitsuManager.mInstance != null && HakitsuManager.mInstance != this)
		{
			Debug.Log("HakitsuManager - we were instantiating a second copy of HakitsuManager, so destroying this instance");
			DestroyImmediate(this.gameObject, true);

			return;
		}

		HakitsuManager.mInstance = this;

		// Keeps this manager, and so the menu stack and match data, alive across scene loads.
		DontDestroyOnLoad(this);

		Application.targetFrameRate = 60;
		// Makes the first Update send the scene messages for the starting scene.
		mNeedSceneInit = true;

		mPreviousMenuStack = new Stack();
		
		CalletorAnalytics.Initialise();
		DebugUtils.Initialise();

		QualitySettings.SetQualityLevel(1);
		Debug.Log("QualitySettings : " + QualitySettings.names[QualitySettings.GetQualityLevel()]);
		Debug.Log("Particle Budget : " + QualitySettings.particleRaycastBudget);
		Debug.Log("Anti Aliasing : " + QualitySettings.antiAliasing + "x");
		Debug.Log("---------------------------------");
	}

	void Update()
	{
		sFrameCount++;
		DebugUtils.Update();

		//awake is not working for levels after the menu, so we need to do it here
		if (mNeedSceneInit)
		{
			string level = Application.loadedLevelName;
			SendGameMessage(GameMessage.SceneLoad);
			SendGameMessage(GameMessage.SceneInit);
			mNeedSceneInit = false;
		}
	}

	
	/// <summary>
	/// Only loads that asked for it via mNeedSceneInitInNextLoad raise the scene messages again;
	/// the frame counter restarts per scene.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		if(mNeedSceneInitInNextLoad)
		{
			mNeedSceneInitInNextLoad = false;
			mNeedSceneInit = true;
		}
	
		sFrameCount = 0;
	
		CalletorAnalytics.SceneEnter(Application.loadedLevelName);		
	}
	
	void OnApplicationPause(bool paused)
	{
	}
	
	void OnApplicationQuit()
	{
	}

   public bool IsPlayerPurchaseAdEnable()
   {
   		if(PlayerManager.Get == null || PlayerManager.Get.CurrentSaveData == null)
   		{
   			return false;	
   		}
   		return PlayerManager.Get.CurrentSaveData.AreAdsEnabled;
   }

   public void DoCoroutine ( IEnumerator coroutine )
   {
		StartCoroutine( Perform( coroutine ) );
   }
	
	/// <summary>
	/// Fires at most once per save: the flag is stored in save data before any second call can set
	/// the trigger.
	/// </summary>
	public void FirstAskForReview()
	{	
		if(PlayerManager.Get.CurrentSaveData.FirstAskForReview)
		{
			return;	
		}
		
		mTriggerAskForReview = true;
		
		PlayerManager.Get.CurrentSaveData.FirstAskForReview = true;
	}

	/// <summary>
	/// Keeps the first maxLength characters and appends "...", so the result is maxLength + 3 long.
	/// Example: "Robotnikov" with 9 gives "Robotniko...". Null or empty returns an empty string.
	/// </summary>
	public static string TruncateString(string textToTruncate, int maxLength)
	{
		if (string.IsNullOrEmpty(textToTruncate))
		{
			return string.Empty;
		}
		
		if (textToTruncate.Length > maxLength)
		{
			StringBuilder returnString = new StringBuilder(textToTruncate);
			returnString.Remove(maxLength, textToTruncate.Length - maxLength);
			returnString.Append("...");
			
			return returnString.ToString();
		}
		else
		{
			return textToTruncate;
		}
	}	
	
	public static string TruncateName(string playerName)
	{
		return TruncateString(playerName, MaxNameLength);
	}

	public void EnterDojo(MatchData data)
	{
		mMatchData = data;

		LoadLevelAsync(Scene.Dojo);
	}

	/// <summary>
	/// Unlike EnterDojo, this loads no scene; it re-initialises the already loaded dojo for the new
	/// match data.
	/// </summary>
	public void LoadMatch(MatchData data)
	{
		mMatchData = data;
		DojoManager.Get.SetupPlayByMode();

		DojoGraphicsManager.Get.InitialiseGraphics (false);
   }

	/// <summary>
	/// Picks the return menu before loading so the menu scene opens on challenges after a challenge
	/// and on the lobby otherwise.
	/// </summary>
	public void LeaveDojo()
	{
		MessageBox.Hide();
		SelectionIcon.DeactivateSelectionIcon();

		if(DojoManager.Get.IsChallengeMode())
		{
			RewardsManager.Get.ChallangeFinished();
			ChallengeManager.Get.LeaveChallenge();
			Get.CurrentMenu = Menu.MenuType.ChallengesMenu;
		}
		else
		{
			Get.CurrentMenu = Menu.MenuType.LobbyMenu;
		}

		DojoManager.Get.ReleaseBots(true);
		mMatchData = null;
   		LoadLevelAsync(Scene.Menu);
	}

	public bool IsNewMatch()
	{
		return !(mNewMatchData == null);
	}

	/// <summary>
	/// Hands out the pending match once: it is cleared on read, so IsNewMatch is false afterwards.
	/// </summary>
	public MatchData GetNewMatch()
	{
		MatchData MatchData = mNewMatchData;
		mNewMatchData = null;
		return MatchData;
	}

	public void StartNewMatch(MatchData matchData)
	{		
		mNewMatchData = matchData;
	}

	public BotConfig GetBotConfig(int slot)
	{
		// Valid slots are 0 to NumBots - 1; anything else returns null rather than throwing.
		if( slot >= NumBots || slot < 0 )
		{
			return null;
		}
		return PlayerManager.Get.CurrentSaveData.GetBot( slot );
	}

	/// <summary>
	/// Heavy scenes, and leaving them, go through the loading screen; other transitions load
	/// directly.
	/// </summary>
	private bool UseLoadingScene(Scene sceneToLoad)
	{
		if (sceneToLoad == Scene.ChopShop)
		{
			return true;
		}

		if (sceneToLoad == Scene.Dojo)
		{
			return true;
		}

		if (sceneToLoad == Scene.Menu && Application.loadedLevelName == "ChopShop2")
		{
			return true;
		}
		if (sceneToLoad == Scene.Menu && Application.loadedLevelName == "Dojo")
		{
			return true;
		}

		if (sceneToLoad == Scene.MarketPlace && Application.loadedLevelName == "ChopShop")
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Scene.Loading and NotSet map to no level name, which would reach the direct load as null.
	/// </summary>
	public void LoadLevelAsync(Scene sceneToLoad)
	{
		string levelToLoad = null;

		switch (sceneToLoad)
		{
			case Scene.Dojo:
				levelToLoad = "Dojo";
				break;
			case Scene.ChopShop:
				levelToLoad = "ChopShop2";
				break;
			case Scene.Menu:
				levelToLoad = "MainMenu";
				break;
			case Scene.MarketPlace:
				levelToLoad = "MarketPlace";
				break;
		}

		// Bots belong to the main menu's new game screen, so they are recycled only when leaving
		// that scene.
		if(Application.loadedLevelName == "MainMenu")
		{
			ReleaseBots();
		}

		// Frees assets and memory from the outgoing scene before the next one is loaded.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();

		CalletorAnalytics.SceneExit(Application.loadedLevelName);

		bool useLoadingScene = UseLoadingScene(sceneToLoad);
		if (useLoadingScene)
		{
			// The loading screen reads LevelToLoad to know which level to load after it.
			mLevelToLoad = levelToLoad;
			LoadingScreenHandler.Get().StartLoading();

			if (Application.loadedLevelName == "MainMenu")
			{
				MenuManager.Get.FadeMusic(false);
			}
		}
		else
		{
			Application.LoadLevel(levelToLoad);
		}
	}

	public void ReleaseBots()
	{
		if(NewGameMenu.Get.BotHandler != null) NewGameMenu.Get.BotHandler.RecycleBots();
	}

	/// <summary>
	/// No range check here, unlike GetBotConfig; an index past the robot list throws.
	/// </summary>
	public BotConfig GetBotConfigByIndex( int index)
	{
		return PlayerManager.Get.CurrentSaveData.Robots[index];
	}

	public void SaveStarRating(string collection, int number, CodingStyle codeRank, int starRating)
	{
		PlayerManager.Get.CurrentSaveData.SaveStarRating(collection, number, codeRank, starRating);
	}
	
	public int GetStarRating(string collection, int number, CodingStyle codeRank)
	{
		ChallengeStarRating currentStarRating = PlayerManager.Get.CurrentSaveData.GetStarRating(collection, number, codeRank);
		
		// A challenge with no saved rating counts as 0 stars.
		if (currentStarRating == null)
		{
			return 0;
		}

		return currentStarRating.Stars;
	}
	
	public int GetTotalStars(string collection, CodingStyle codeRank)
	{
		int returnVal = PlayerManager.Get.CurrentSaveData.GetTotalStars(collection, codeRank);
		return returnVal;
	}
	
	public int GetTotalStarsEarned()
	{
		return PlayerManager.Get.CurrentSaveData.GetTotalStarsEarned();
	}
	
	public int GetTotalStarsEarnedByChallengeSet(CodingStyle codingStyle)
	{
		return PlayerManager.Get.CurrentSaveData.GetTotalStarsEarnedByChallengeSet(codingStyle);
	}

	public bool IsAchievementTypeNew(AchievementsManager.AchievementType type)
	{
		bool result = PlayerManager.Get.CurrentSaveData.NewAchievements.IsTypeNew(type);
		return result;
	}

	public void SeenAllNewAchievements()
	{
		PlayerManager.Get.CurrentSaveData.SeenAllNewAchievements();
	}

	/// <summary>
	/// Only completed achievements are also flagged as new.
	/// </summary>
	public void ReportAchievement(Achievement achievement)
	{
		PlayerManager.Get.CurrentSaveData.ReportAchievement(achievement);
		if (achievement.Complete)
		{
			PlayerManager.Get.CurrentSaveData.ReportNewAchievement(achievement.ConvertStringToAchievementId());
		}
	}

	public void AchievementReportSuccess(Achievement achievement)
	{
		PlayerManager.Get.CurrentSaveData.AchievementReportSuccess(achievement);
	}
	
	public bool HasNewAchievements()
	{
		if (PlayerManager.Get == null)
		{
			return false;
		}
		if (PlayerManager.Get.CurrentSaveData == null)
		{
			return false;
		}
		if (PlayerManager.Get.CurrentSaveData.NewAchievements == null)
		{
			return false;
		}
		return PlayerManager.Get.CurrentSaveData.NewAchievements.HasNewAchievements();
	}

	private IEnumerator Perform( IEnumerator coroutine )
	{
		yield return StartCoroutine( coroutine );
	}
	
	enum GameMessage
	{
		SceneLoad,
		SceneInit,
	}
	
	/// <summary>
	/// Scenes opt in by having an object named K_SceneSpecifics; without one, or without a
	/// receiving method, the message is dropped.
	/// </summary>
	void SendGameMessage(GameMessage gameMessage)
	{
		GameObject sceneSpecifics = GameObject.Find("K_SceneSpecifics");
		
		if (sceneSpecifics == null)
		{
			return;
		}
		
		sceneSpecifics.SendMessage(gameMessage.ToString(), SendMessageOptions.DontRequireReceiver);
	}

	static string FetchFileNameForSave( string _Parameter )
	{
		return string.Format( "Assets/Resources/ChopShop/{0}.xml", _Parameter );
	}

	static string FetchFileNameForRead( string _Parameter )
	{
		return string.Format( "ChopShop/{0}", _Parameter );
	}	
}
