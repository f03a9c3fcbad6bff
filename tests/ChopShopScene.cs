using UnityEngine;

// The chop shop (ChopShop2) as a signed-in player enters it: the main menu's button, then the
// loading scene; its objects by path from the shop's root.
public abstract class ChopShopTest : GameTest
{
    protected void EnterChopShop()
    {
        Host.Tap("MainMenu/ChopShopMenuButton");
        RunUntil(() => Application.loadedLevelName == "ChopShop2");
        EngineLoop.RunFrames(2);
    }

    protected GameObject Find(string path)
    {
        return Host.Find("ChopShop/" + path);
    }
}
