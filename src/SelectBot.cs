/// <summary>
/// Drives one bot selection button. Awake finds its four child widgets, and a click picks the
/// player bot at botIndex through DojoManager. Enable and GreyLabel tint the widgets, and Enable
/// also decides whether clicks are acted on.
/// </summary>
public class SelectBot : CalletorBehaviour
{
    public int botIndex;

    private UISprite mButtonSprite;
    private UISprite mButtonBackground;
    private UISprite mButtonBackgroundAlt;
    private UILabel mButtonLabel;
    private bool mEnabled;

    protected override void Awake()
    {
        base.Awake();
        // The children Background, Checkmark, Sprite and Label must exist under this button.
        mButtonBackground = transform.FindChild("Background").GetComponent<UISprite>();
        mButtonBackgroundAlt = transform.FindChild("Checkmark").GetComponent<UISprite>();
        mButtonSprite = transform.FindChild("Sprite").GetComponent<UISprite>();
        mButtonLabel = transform.FindChild("Label").GetComponent<UILabel>();
        mEnabled = true;
    }

    void OnClick()
    {
        if (!mEnabled)
        {
            return;
        }

        // Walks the player's bots up to position botIndex. If the index is past the end the last
        // bot is chosen, so index 5 with two bots picks the second; with no bots, null is passed
        // on.
        BotState bs = null;
        int i = 0;
        foreach (BotState thisBs in DojoManager.Get.GetPlayerBots())
        {
            bs = thisBs;
            if (i == botIndex)
            {
                break;
            }

            i++;
        }

        DojoManager.Get.SelectBot(bs);
    }

    /// <summary>
    /// Tints only the icon and the label, leaving the backgrounds and the click flag as they are.
    /// </summary>
    public void GreyLabel(bool enabled)
    {
        if (enabled)
        {
            mButtonSprite.color = UnityEngine.Color.white;
            mButtonLabel.color = UnityEngine.Color.white;
        }
        else
        {
            mButtonSprite.color = UnityEngine.Color.grey;
            mButtonLabel.color = UnityEngine.Color.grey;
        }
    }

    public void Enable(bool enabled)
    {
        mEnabled = enabled;
        if (mEnabled)
        {
            mButtonBackground.color = UnityEngine.Color.white;
            mButtonBackgroundAlt.color = UnityEngine.Color.white;
            mButtonSprite.color = UnityEngine.Color.white;
            mButtonLabel.color = UnityEngine.Color.white;
        }
        else
        {
            mButtonBackground.color = UnityEngine.Color.grey;
            mButtonBackgroundAlt.color = UnityEngine.Color.grey;
            mButtonSprite.color = UnityEngine.Color.grey;
            mButtonLabel.color = UnityEngine.Color.grey;
        }
    }
}
