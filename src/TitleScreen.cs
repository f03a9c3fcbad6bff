using UnityEngine;

// A basic splash screen that can have a set delay before transitioning to the next scene
// in the build settings, or to a named scene if one is given.
public class TitleScreen : CalletorBehaviour
{
	#region Attributes
	// Tweakables
	public 	bool 	DeleteAllMatches;
	/// <summary>
	/// Seconds to wait before loading the next scene.
	/// </summary>
	public 	float	TitleDuration = 0.1f;
	
	[IgnoreValidation]
	public	string 	NextLevel = string.Empty; // If isn't empty then we load this one instead of the next build scene 
	#endregion
	
	#region Calletor Behaviour
	protected override void Awake()
	{
		base.Awake();
	}

	// Use this for initialization
	void Start ()
	{
		// Load the next level after a possible delay
		Invoke("LoadNextScene", TitleDuration);
	}

	// Simple load the next scene in the build settings
	private void LoadNextScene()
	{
		// A specified next level
		if (!string.IsNullOrEmpty(NextLevel))
		{
			// Loads asynchronously; this scene stays until the load finishes.
			Application.LoadLevelAsync(NextLevel);
		}
		else
		{
			// Uses the next build index, so this scene must not be last in the build settings.
			Application.LoadLevelAsync(Application.loadedLevel+1);
		}
	}
	#endregion
}
