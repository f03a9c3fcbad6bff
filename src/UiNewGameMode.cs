using UnityEngine;

public class UiNewGameMode : MonoBehaviour 
{
	//* Public Class stuff.
	public GameObject LabelNormal;
	public GameObject LabelBlitz;
	
	//* Private class stuff
	#region private

	bool mBlitzMode;
	
	
	/// <summary>
	/// Last Awake wins; Get returns null before any instance has woken.
	/// </summary>
	static UiNewGameMode mInstance;
	
	#endregion private
	
	//* Again SINGLETON
	public static UiNewGameMode Get()
	{
		return mInstance; 
	}

	void Awake ()
	{ 
		mInstance = this; 
	}

	// Use this for initialization
	void Start () 
	{ 
        // Each scene load starts in the normal mode, and the labels are not refreshed until the
        // first press.
        this.mBlitzMode = false;
	}

	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void MatchModeButtonPressed()
	{ 
		// Each press flips the mode, so two presses return to HackTheCore.
		mBlitzMode = !mBlitzMode;
		UpdateButton();
	}
	
	
	void UpdateButton()
	{ 
		this.LabelNormal.SetActive(!this.mBlitzMode);
        this.LabelBlitz.SetActive(this.mBlitzMode);
	}
	
	public MatchModes GetMatchMode()
	{ 
		if(mBlitzMode)
		{ 
			return MatchModes.Blitzkrieg; 
		}
		
		return MatchModes.HackTheCore; 
	}
}
