using System;

public class Achievement
{
    public Achievement()
    {
    }

    /// <summary>
    /// The AchievementsManager.AchievementType member name.
    /// </summary>
    public string Name
    {
        get;
        set;
    }

    /// <summary>
    /// 0 to 100.
    /// </summary>
    public float PercentageComplete
    {
        get;
        set;
    }

    public bool Complete
    {
        get;
        set;
    }

    /// <summary>
    /// Throws if Name is not an AchievementType member name.
    /// </summary>
    public AchievementsManager.AchievementType ConvertStringToAchievementId()
    {
        return (AchievementsManager.AchievementType)Enum.Parse(typeof(AchievementsManager.AchievementType), Name);
    }
}
