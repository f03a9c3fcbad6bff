using UnityEngine;

/// <summary>
/// Covers a screen while its help hotspots are up, so taps reach only the hotspots. HelpManager
/// turns it on and off; it is hidden the rest of the time.
/// </summary>
public class HelpPointScreenBlocker : CalletorBehaviour
{
	// Registered on every enable, because HelpManager.RemoveAllScreenBlockers forgets the blockers
	// and turns them off; Start registers too, for a blocker enabled before HelpManager's Awake.
	void OnEnable()
	{
		if (HelpManager.Get != null)
		{
			HelpManager.Get.RegisterBlocker(this);
		}
	}

	void Start()
	{
		if (HelpManager.Get != null)
		{
			HelpManager.Get.RegisterBlocker(this);
		}
		ActivateBlocker(false);
	}

	void OnDestroy()
	{
		if (HelpManager.Get != null)
		{
			HelpManager.Get.UnregisterBlocker(this);
		}
	}

	public void ActivateBlocker(bool active)
	{
		gameObject.SetActive(active);
	}
}
