using UnityEngine;

/// <summary>
/// The chop shop's front: it puts configs, parts and skins on the 3D code walker and answers which
/// slot handler and rig are active.
/// </summary>
public class GUIChopShopManager : CalletorBehaviour
{
    /// <summary>
    /// Icon background tint of items sold for bytes.
    /// </summary>
    public static Color GreenTint = new Color(0.55f, 1f, 0.55f, 1f);

    /// <summary>
    /// Icon background tint of items sold through the store (in-app purchase).
    /// </summary>
    public static Color PurpleTint = new Color(0.75f, 0.55f, 1f, 1f);

    private static GUIChopShopManager mInstance;

    public static GUIChopShopManager Get
    {
        get { return mInstance; }
    }

    public GUIChopShopBotSlotHandler Slotshandler
    {
        get { return GUIChopShopBotSlotHandler.Get; }
    }

    protected override void Awake()
    {
        base.Awake();
        mInstance = this;
    }

    /// <summary>
    /// Shows the config on the 3D bot; with doUpAnimation the bot arrives on the lift, otherwise the
    /// shown bot is changed in place.
    /// </summary>
    public void ApplyConfigOnBot(BotConfig config, bool doUpAnimation)
    {
        ChopShop3DSceneHandler.Get.ActivateBotConfig(config, doUpAnimation);
    }

    public void ConfigColor(string skinPurchaseId)
    {
        ChopShop3DSceneHandler.Get.ChangeSkin(skinPurchaseId);
    }

    /// <summary>
    /// Switches the part or weapon prefab on the shown bot and records it in config.
    /// </summary>
    public void EquipePart(string prefabName, ref BotConfig config)
    {
        ChopShop3DSceneHandler.Get.ActiveSinglePart(prefabName, ref config);
    }

    public BotType CurrentActiveBotType()
    {
        return Slotshandler.FetchActiveBotType();
    }
}
