/*
 * Names a camera for DojoCameraManager with a label and type. With AddAutomatically set, it
 * registers itself in Start and then deactivates; otherwise another caller must invoke
 * AddToCameraManager.
 */
using UnityEngine;


public class DojoCamera : CalletorBehaviour
{
	public enum CamType
	{
		UserSelectable,
		KeyboardUp,
        KeyboardDown
	};
	
	public string NameOfCamera;
	public string CameraLabelId;
	public CamType Type;
	public bool AddAutomatically = false;
	
	
	protected override void Awake ()
	{
		base.Awake ();
	}
	
	
	public string FetchName()
	{
		return NameOfCamera;
	}

	public void Start()
	{
		if(AddAutomatically == true)
		{
			AddToCameraManager();
			gameObject.SetActive(false);
		}
	}

	public void AddToCameraManager()
	{
		DojoCameraManager.Get().AddNewCamera(this);
	}
}
