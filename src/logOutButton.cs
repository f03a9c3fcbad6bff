/*
 * Logs the player out, then switches straight to the login menu.
 */
using UnityEngine;

public class logOutButton : CalletorBehaviour
{
	
	public logOutButton()
	{
	}

	void Start()
	{
	
	}

    void OnClick()
    {
		AuthenticationManager.Get.LogOut();
		MenuManager.Get.ChangeMenuTo(Menu.MenuType.LoginMenu);
    }
}
