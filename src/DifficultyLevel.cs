/*
 * Drives one coding-style button on a difficulty menu. When enabled, it compares the saved coding
 * rank with this button's CodingStyle and locks or unlocks the button. A click records which
 * star-group container to reopen, selects the style in ChallengeManager and switches to the
 * challenges menu. Locking greys the sprite, shows the lock icon, hides the rank icon and star
 * count, and turns off the collider so clicks stop arriving.
 */
using UnityEngine;

public class DifficultyLevel : CalletorBehaviour
{
    public CodingStyle CodingStyle;

    [IgnoreValidationAttribute]public UISprite LockSprite;
    [IgnoreValidationAttribute]public UISprite CodyingRankSprite;
    [IgnoreValidationAttribute]public UILabel Stars;
    [IgnoreValidationAttribute]public GameObject StarSprite;

    /// <summary>
    /// Sprite on this same object, tinted grey or white depending on the lock state.
    /// </summary>
    private UISprite mSprite;

    protected override void Awake()
    {
        
        // Fetched before base.Awake runs.
        mSprite = GetComponent<UISprite>();
        
        base.Awake();
    }

    void OnEnable()
    {
        // With no save loaded, the button keeps whatever lock state it already shows.
        if (PlayerManager.Get.CurrentSaveData == null)
        {
            return;
        }
        
        // Locks when the rank minus one exceeds the style's int value: rank 3 with style 1 gives 2
        // > 1, so locked; rank 2 with style 1 gives 1 > 1, false, so unlocked.
        LockCodeStyleButton(((int)PlayerManager.Get.CurrentSaveData.CodingRank - 1 > (int)CodingStyle));
    }
       
    void OnClick()
    {
        // Runs first so the container is already set when the style and menu change happen.
        SetCurrentPreviousChallengeContainer();
        ChallengeManager.Get.SetCodingStyle(CodingStyle);
        MenuManager.Get.ChangeMenuTo(Menu.MenuType.ChallengesMenu);
    }

    private void SetCurrentPreviousChallengeContainer()
    {
        // Completed counts map to containers: 0 gives ONE_STAR, 1 to 10 give TEN_STARS, and 11 or
        // more give THIRTEEN_STARS.
        int numChallengesCompleted = ChallengeManager.Get.GetNumCompletedChallengesByCodeRank(CodingStyle);
        if (numChallengesCompleted < 1)
        {
            HakitsuManager.Get.PreviousChallengeContainer = (int)HakitsuManager.ChallengeGroupStars_ContainerType.ONE_STAR;
        }
        else if (numChallengesCompleted >= 1 && numChallengesCompleted < 11)
        {
            HakitsuManager.Get.PreviousChallengeContainer = (int)HakitsuManager.ChallengeGroupStars_ContainerType.TEN_STARS;
        }
        else if (numChallengesCompleted >= 11)
        {
            HakitsuManager.Get.PreviousChallengeContainer = (int)HakitsuManager.ChallengeGroupStars_ContainerType.THIRTEEN_STARS;
        }
        else
        {
            HakitsuManager.Get.PreviousChallengeContainer = (int)HakitsuManager.ChallengeGroupStars_ContainerType.ONE_STAR;
        }
    }

    /// <summary>
    /// The flag means locked: true shows the lock and greys the sprite while hiding the rank icon,
    /// the stars and the collider; false does the reverse.
    /// </summary>
    private void LockCodeStyleButton(bool enable)
    {
        SetLockSpriteEnable(enable);
        SetBackgroundColor(enable);
        SetCodeRankSpriteEnable(!enable);
        SetColliderEnable(!enable);
        SetStarsEnable(enable);
    }

    private void SetCodeRankSpriteEnable(bool enable)
    {
        if (CodyingRankSprite == null)
        {
            return;
        }
        CodyingRankSprite.gameObject.SetActive(enable);
    }

    private void SetLockSpriteEnable(bool enable)
    {
        if (LockSprite == null)
        {
            return;
        }

        LockSprite.gameObject.SetActive(enable);
    }

    private void SetColliderEnable(bool enable)
    {
        // Without an enabled collider the button receives no OnClick.
        collider.enabled = enable;
    }

    private void SetBackgroundColor(bool locked)
    {
        if (locked == true)
        {
            mSprite.color = Color.grey;
        }
        else
        {
            mSprite.color = Color.white;
        }
    }

    private void SetStarsEnable(bool locked)
    {
        // Stars are only toggled when both the label and its icon are assigned.
        if (Stars == null || StarSprite == null)
        {
            return;
        }
        if (locked == true)
        {
            Stars.gameObject.SetActive(false);
            StarSprite.SetActive(false);
        }
        else
        {
            Stars.gameObject.SetActive(true);
            StarSprite.SetActive(true);
        }
    }
}
