/*
 * Shows one challenge tile in a scroll panel: a padlock or a number depending on lock state, plus
 * up to three star sprites for the stored rating. Awake maps the star sprites by name and starts
 * them empty. UpdateStars sets the lock and the stars and returns the rating. A click starts the
 * challenge only when the tile is unlocked.
 */
using UnityEngine;

public class ScrollPanelItem : CalletorBehaviour 
{
	private const string mChallengeDataName = "ChallengeData";
	private const string mChallengeDataFullSpriteName = "StarFill";
	private const string mChallengeDataEmptySpriteName = "StarEmpty";
	
	[IgnoreValidationAttribute]
	public int ItemId;
	[IgnoreValidationAttribute]
	public string CollectionName;
	
	private bool mLocked = false;
	private GameObject mLockIcon;
	private GameObject mNumberLabel;
	/// <summary>
	/// Indexed 0 to 2; a slot with no matching child stays null and is skipped when sprites are
	/// set.
	/// </summary>
	private UISprite[] mStars = new UISprite[3];

	protected override void Awake()
	{
		base.Awake();
		
		UISprite[] sprites = gameObject.GetComponentsInChildren<UISprite>();
		foreach (UISprite sprite in sprites)
		{
			if (sprite.gameObject.name.StartsWith(mChallengeDataName))
			{
				// The last digit of the name picks the slot. For example, "ChallengeData2" gives 2
				// - 1 = 1. Results outside 0 to 2 are ignored.
				int index = int.Parse(sprite.gameObject.name[sprite.gameObject.name.Length-1].ToString())-1;
				if (index >= 0 && index < 3)
				{
					mStars[index] = sprite;
				}
			}
		}
		
		SetZeroStars();
		
		mLockIcon = this.FindChild("PadlockIcon");
		mNumberLabel = this.FindChild("ChallengeNumberLabel");
	}
	
	void OnClick()
	{
		if (mLocked == false)
		{
			ChallengeManager.Get.StartChallenge(CollectionName, ItemId);
		}
	}
	
	public int UpdateStars(bool previousChallengeCompleted)
	{
		// Locked unless the previous challenge is done; the unlock-all switch overrides that.
		mLocked = !previousChallengeCompleted;
		
		bool unlockAllChallengesHack = ChallengeManager.Get.UnlockAllChallengesHack;
		if (unlockAllChallengesHack)
		{
			mLocked = false;
		}	
		
		mLockIcon.SetActive(mLocked);
		mNumberLabel.SetActive(!mLocked);
		
		int starCount;
			
		// ItemId is 1-based while the star lookup takes a 0-based index, so item 1 asks for
		// challenge 0.
		int challengeIndex = ItemId-1;
		starCount = HakitsuManager.Get.GetStarRating(CollectionName, challengeIndex, ChallengeManager.Get.CodingStyle);
		switch (starCount)
		{
			case 0:
				SetZeroStars();
				break;
			case 1:
				SetOneStar();
				break;
			case 2:
				SetTwoStars();
				break;
			case 3:
				SetThreeStars();
				break;
			// Any rating outside 0 to 3 leaves the star sprites as they were.
			default:
				break;
		}

			
		ShowStars(mLocked);
		return starCount;

	}
	
	public void SetOneStar()
	{
		SetStarSprite(mStars[0]);
		SetEmptyStarSprite(mStars[1]);
		SetEmptyStarSprite(mStars[2]);
	}
	
	public void SetTwoStars()
	{
		SetStarSprite(mStars[0]);
		SetStarSprite(mStars[1]);
		SetEmptyStarSprite(mStars[2]);
	}
	
	public void SetThreeStars()
	{
		SetStarSprite(mStars[0]);
		SetStarSprite(mStars[1]);
		SetStarSprite(mStars[2]);
	}
	
	private void SetZeroStars()
	{
		SetEmptyStarSprite(mStars[0]);
		SetEmptyStarSprite(mStars[1]);
		SetEmptyStarSprite(mStars[2]);
	}
	
	private void SetEmptyStarSprite(UISprite sprite)
	{
		if (sprite != null)
		{
			sprite.spriteName = mChallengeDataEmptySpriteName;
		}
	}
	
	private void SetStarSprite(UISprite sprite)
	{
		if (sprite != null)
		{
			sprite.spriteName = mChallengeDataFullSpriteName;
		}
	}

	private void ShowStars(bool isLocked)
	{
		foreach (UISprite sprite in mStars)
		{
			sprite.gameObject.SetActive(!isLocked);
		}
	}
}
