using UnityEngine;

public class ButtonMenu : CalletorBehaviour
{
    //Menu to move to when button selected
    public Menu.MenuType menuTo;

    //sprite component of button
    private UISprite mSprite;

    protected override void Awake()
    {
        base.Awake();
    }

    void OnClick()
    {
        // Records the current menu before switching so a back action can return to it.
        HakitsuManager.Get.PreviousMenu = HakitsuManager.Get.CurrentMenu;
        switch (menuTo)
        {
            // The Dojo, Chop Shop and market place menus load their own scenes asynchronously.
            // Other menu types are switched in place.
            case Menu.MenuType.DojoMenu:
                HakitsuManager.Get.LoadLevelAsync(HakitsuManager.Scene.Dojo);
                break;
            case Menu.MenuType.ChopShopMenu:
                HakitsuManager.Get.LoadLevelAsync(HakitsuManager.Scene.ChopShop);
                break;
            case Menu.MenuType.MarketPlaceMenu:
                HakitsuManager.Get.LoadLevelAsync(HakitsuManager.Scene.MarketPlace);
                break;
            default:
                MenuManager.Get.ChangeMenuTo(menuTo);
                break;
        }
    }

}
