/*
 * A coding-style button. When enabled after save data exists, it locks or unlocks itself from the
 * saved coding rank. When locked, its icon becomes the lock sprite and its collider is off. A
 * click sets its style on the CodingStyleSelection found by scene name.
 */
using UnityEngine;

public class CodeStyleButton : CalletorBehaviour 
{
    private const string mCodingStyleSelectionGameObjectName = "CheatsCenterBottomAnchor";
    private const string cLockSpriteName = "Lock";

    [IgnoreValidation]
    public CodingStyle CodingStyle;
    private string mNormalTextureName;
    private CodingStyleSelection mCodingStyleSelection;
    public string NormalTextureName
    {
        get { return mNormalTextureName; }
        set { mNormalTextureName = value; }
    }

    private string mHighlightTextureName;
    public string HighlightTextureName
    {
        get { return mHighlightTextureName; }
        set { mHighlightTextureName = value; }
    }

    private string mDefaultSpriteName;
    public UISprite SpriteIcon;

    protected override void Awake()
    {
        base.Awake();
    }

    void OnEnable()
    {
        // Nothing is looked up or locked until save data is available.
        if (PlayerManager.Get == null || PlayerManager.Get.CurrentSaveData == null)
        {
            return;
        }
        mCodingStyleSelection = GameObject.Find(mCodingStyleSelectionGameObjectName).GetComponent<CodingStyleSelection>();
        // The lock sprite is never taken as the default, so an unlocked button gets its icon back.
        if (SpriteIcon.spriteName != cLockSpriteName)
        {
            mDefaultSpriteName = SpriteIcon.spriteName;
        }
        // Locks when rank minus one exceeds the style value. With rank 3, style 1 is locked (2 >
        // 1), and style 2 is unlocked.
        LockButton(((int)PlayerManager.Get.CurrentSaveData.CodingRank - 1) > (int)CodingStyle);
    }

    void Update()
    {
    }

    void OnClick()
    {
        mCodingStyleSelection.CurrentCodingStyle = CodingStyle;
    }

    /// <summary>
    /// A true argument locks the button; the name enable means "apply the lock".
    /// </summary>
    public void LockButton(bool enable)
    {
        if (enable)
        {
            collider.enabled = false;
            SpriteIcon.spriteName = cLockSpriteName;
        }
        else
        {
            collider.enabled = true;
            // Restores the icon that OnEnable remembered.
            SpriteIcon.spriteName = mDefaultSpriteName;
        }
    }
}
