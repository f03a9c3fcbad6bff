using UnityEngine;

/// <summary>
/// Returns to the lobby menu when clicked.
/// </summary>
public class GoBackToLobby : CalletorBehaviour
{
	protected override void Awake()
	{
		base.Awake ();
	}
	
	// Use this for initialization
	void Start ()
    {
	}
	
	
	// Update is called once per frame
	void Update () 
    {
	}
	
	void OnClick()
	{
		MenuManager.Get.ChangeMenuTo(Menu.MenuType.LobbyMenu);
	
	}
}
