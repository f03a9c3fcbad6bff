using UnityEngine;

/// <summary>
/// A help hotspot on a screen. ChildObject is what shows while the hotspot is up; tapping it opens
/// the hotspot's message through HelpManager, which finds the text by UniqueId.
/// </summary>
public class HelpPoint : CalletorBehaviour
{
	public string UniqueId;
	public HelpManager.HelpScreens ScreenType = HelpManager.HelpScreens.NotSet;
	public GameObject ChildObject;

	void Start()
	{
		// Registered in Start, once HelpManager has run Awake; the hotspot stays hidden until
		// HelpManager shows the points of the current screen.
		if (HelpManager.Get != null)
		{
			HelpManager.Get.RegisterHelpPoint(this);
		}
		ActivatehelpPoint(false);
	}

	void OnDestroy()
	{
		if (HelpManager.Get != null)
		{
			HelpManager.Get.UnRegisterHelpPoint(this);
		}
	}

	public void ActivatehelpPoint(bool active)
	{
		ChildObject.SetActive(active);
	}

	void OnClick()
	{
		// A hidden hotspot does not answer.
		if (!ChildObject.activeSelf || HelpManager.Get == null)
		{
			return;
		}
		HelpManager.Get.ShowHelpMessageBox(UniqueId, this);
	}
}
