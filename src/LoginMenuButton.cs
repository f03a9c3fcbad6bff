/*
 * On click, switches the login menu to the screen type set on this button.
 */
using UnityEngine;

public class LoginMenuButton : CalletorBehaviour
{
    public LoginMenuManager.LoginScreenType CurrentLoginLoginScreenType;

    private void OnClick()
    {
        LoginMenuManager.Get.ChangeLoginMenuTo(CurrentLoginLoginScreenType);
    }
}
