using UnityEngine;

/// <summary>
/// Clicking this object shows the SendFailed popup.
/// </summary>
public class TempPopUp : CalletorBehaviour {

	// Use this for initialization
	protected override void Awake()
	{
		base.Awake();
	}

	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnClick()
	{
		PopUpManager.Get.ShowPopUp(PopUpManager.PopUpType.SendFailed);
	}
}
