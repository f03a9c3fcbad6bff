/*
 * Persistent singleton that at startup reads four board layouts and the hack-the-core mode
 * settings from resource text assets, attaches the layouts to that mode, and hands the mode out by
 * enum value. Awake must run LoadBoardLayouts before LoadModeFiles, because the mode takes its
 * layouts from the list by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatchModeManager : CalletorBehaviour	{
	#region Singleton Logic
	private static MatchModeManager mInstance = null;
	public static MatchModeManager Get
	{
		get { return mInstance; }
	}
	#endregion

	#region Member variables
	private MatchModeHackTheCore mHackTheCoreMatchMode;
	private List<BoardLayout> mBoardLayouts = new List<BoardLayout>();
	#endregion

	protected override void  Awake() {
		Debug.Log("MatchModeManager.Awake");
		
		base.Awake();
		
		// A duplicate destroys its GameObject and returns before loading, so the assets are read
		// only by the surviving instance.
		if(mInstance != null && mInstance != this) {
			Debug.Log("MatchModeManager - we were instantiating a second copy of MatchModeManager, so destroying this instance");
			DestroyImmediate(this.gameObject, true);
			return;
		}
		
		// DontDestroyOnLoad keeps this object, and so the single instance, alive across scene
		// loads.
		DontDestroyOnLoad(this);
		mInstance = this;
		
		LoadBoardLayouts();
		LoadModeFiles();
	}
	
	#region Load Sequence
	private void LoadBoardLayouts() {
		TextAsset boardLayout1 = (TextAsset)Resources.Load("boardLayout1", typeof(TextAsset));
		TextAsset boardLayout2 = (TextAsset)Resources.Load("boardLayout2", typeof(TextAsset));
		TextAsset boardLayout3 = (TextAsset)Resources.Load("boardLayout3", typeof(TextAsset));
		TextAsset boardLayout4 = (TextAsset)Resources.Load("boardLayout4", typeof(TextAsset));

		// Note the order is important here as we use this array to store the board layouts based on their serialized order

		BoardLayout boardlayout = Serialization.DeserialiseFromTextAsset<BoardLayout>(boardLayout1);		
		// Index 0 holds boardLayout1 through index 3 holding boardLayout4; LoadHackTheCoreFiles
		// depends on that order.
		mBoardLayouts.Add(boardlayout);
		
		boardlayout = Serialization.DeserialiseFromTextAsset<BoardLayout>(boardLayout2);		
		mBoardLayouts.Add(boardlayout);
		
		boardlayout = Serialization.DeserialiseFromTextAsset<BoardLayout>(boardLayout3);		
		mBoardLayouts.Add(boardlayout);
		
		boardlayout = Serialization.DeserialiseFromTextAsset<BoardLayout>(boardLayout4);		
		mBoardLayouts.Add(boardlayout);
	}
		
	private void LoadModeFiles() {
		LoadHackTheCoreFiles();
	}
	
	private void LoadHackTheCoreFiles() {
		TextAsset hackTheCoreTextAsset = (TextAsset)Resources.Load("hackTheCoreMatchMode", typeof(TextAsset));
		mHackTheCoreMatchMode = Serialization.DeserialiseFromTextAsset<MatchModeHackTheCore>(hackTheCoreTextAsset);
		mHackTheCoreMatchMode.Layout1 = mBoardLayouts[0];
		mHackTheCoreMatchMode.Layout2 = mBoardLayouts[1];
		mHackTheCoreMatchMode.Layout3 = mBoardLayouts[2];
		mHackTheCoreMatchMode.Layout4 = mBoardLayouts[3];
	}	
		
	#region Properties
	public MatchModeHackTheCore HackTheCore {
		get { return mHackTheCoreMatchMode; }
	}
	#endregion
	
	#endregion
	
	#region External Interface
	public MatchMode GetMatchMode(MatchModes matchMode) {
		MatchModes check = matchMode;
		// Only HackTheCore is handled; any other value logs an error and returns null, so callers
		// must check the result.
		switch(check) {
			case MatchModes.HackTheCore:
				return mHackTheCoreMatchMode;
		}
		
		Debug.LogError("MatchModeManager: GetMatchMode: Can't determine mode!");
		
		return null;
	}
	#endregion
}
