/*
 * Carries the achievements a platform load returns; AchievementsManager's loaded handler reads
 * AchievementsList and skips a null list.
 */
using System;
using System.Collections.Generic;

public class AchievementsLoadedEventArgs : EventArgs
{
    private List<Achievement> mAchievementsList;

    public AchievementsLoadedEventArgs(List<Achievement> achievementsList)
    {
        mAchievementsList = achievementsList;
    }

    public List<Achievement> AchievementsList
    {
        get { return mAchievementsList; }
    }
}
