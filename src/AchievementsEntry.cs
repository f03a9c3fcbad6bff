/*
 * Fills one achievement row from a type and its Achievement record, with Setup as the single entry
 * point. The title, points and icon come from the type, while the description, progress and new
 * badge depend on the record's name and completion. Localized strings are looked up through
 * TextManager with keys built from the type or the name. Points come from AchievementsManager and
 * the new flag from HakitsuManager.
 */
using UnityEngine;

public class AchievementsEntry : MonoBehaviour
{
	public UILabel Description = null;
	public UILabel Points = null;
	public UILabel Title = null;

	public UISprite Icon = null;
	public UISprite Progress = null;
	public UISprite IsNew = null;

	// Use this for initialization
	void Start()
	{

	}

	void Update()
	{

	}

	void SetDescription(string newText)
	{
		Description.text = newText;
	}
	void SetPoints(AchievementsManager.AchievementType type)
	{
		int currentAchievementsPoints = GetPoints(type);
		Points.text = currentAchievementsPoints + string.Empty;
	}

	void SetTitle(AchievementsManager.AchievementType type)
	{
		string currentAchievementTitle = GetTitle(type);
		Title.text = currentAchievementTitle;
	}

	void SetIcon(AchievementsManager.AchievementType type, Achievement cheev)
	{
		Icon.enabled = true;
		// The sprite is chosen by the enum value's name, so the atlas needs a sprite named exactly
		// like each type.
		Icon.spriteName = type.ToString();

		if (cheev.Complete)
			return;

		// A complete achievement shows the full icon, a started but incomplete one shows it faded
		// to alpha 0.2, and one with zero progress hides it.
		if (cheev.PercentageComplete > 0f)
		{
			Icon.alpha = 0.2f;
			return;
		}
		else
		{
			Icon.enabled = false;
		}
	}

	void SetProgress(float newProgress)
	{
		Progress.fillAmount = newProgress;
	}

	void SetIsNew(Achievement achievement)
	{
		// Only completed achievements can carry the new badge; incomplete ones always hide it.
		if (!achievement.Complete)
		{
			IsNew.enabled = false;
			return;
		}

		bool isNew;

		AchievementsManager.AchievementType type = achievement.ConvertStringToAchievementId();
		isNew = HakitsuManager.Get.IsAchievementTypeNew(type);

		IsNew.enabled = isNew;
	}

	string GetTitle(AchievementsManager.AchievementType type)
	{
		string englishTitle = type + "_TITLE";
		string currentTitle = TextManager.Get.RequestText(englishTitle);
		return currentTitle;
	}

	string GetDescription(string forName, bool isComplete)
	{
		string englishDescriptionKey;
		if (isComplete)
		{
			// The key is the achievement name plus a suffix, so complete and incomplete rows read
			// different texts for the same achievement.
			englishDescriptionKey = forName + "_DESCRIPTION_AFTER";
		}
		else
		{
			englishDescriptionKey = forName + "_DESCRIPTION_BEFORE";
		}

		string currentDescription = TextManager.Get.RequestText(englishDescriptionKey);
		return currentDescription;
	}

	int GetPoints(AchievementsManager.AchievementType type)
	{
		int points = AchievementsManager.Get.GetPointsForAchievementType(type);
		return points;
	}

	public void Setup(AchievementsManager.AchievementType type, Achievement achievement)
	{
		SetTitle(type);
		string description = GetDescription(achievement.Name, achievement.Complete);
		SetDescription(description);
		SetPoints(type);
		SetIcon(type, achievement);
		// PercentageComplete is on a 0 to 100 scale while fillAmount takes 0 to 1, so 50 becomes
		// 0.5.
		SetProgress(achievement.PercentageComplete / 100f);
		SetIsNew(achievement);
	}
}
