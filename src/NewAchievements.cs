/*
 * Tracks which achievement types are new and not yet seen, as a list kept free of duplicates, and
 * also defines the event args that carry a player id after authentication.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewAchievements
{
    const float     NEW_ACHIEVEMENTS_TIMER_MAX = 10.0f;
    private const string CALLETOR_ACHIEVEMENTS_LOCAL_FILENAME = "NewAchievements.xml";

    public List<AchievementsManager.AchievementType>    NewList = new List<AchievementsManager.AchievementType>();

    public void ReportNewAchievement(AchievementsManager.AchievementType type)
    {
        // Skipping duplicates makes the list act as a set, so one SeenAllNewAchievements call
        // clears a type reported many times.
        if (NewList.Contains(type))
            return;

        NewList.Add(type);
    }

    public bool IsTypeNew(AchievementsManager.AchievementType type)
    {
        if (NewList.Contains(type))
            return true;

        return false;
    }

    public void SeenAllNewAchievements()
    {
        NewList.RemoveRange(0, NewList.Count);
    }

    // whether any new achievements have been reported to us (and not seen)
    public bool HasNewAchievements()
    {
        bool hasNewAchievements = NewList.Count > 0;

        return hasNewAchievements;
    }

    private string GetFileName()
    {
        // Resolves to the named file inside Unity's per-app persistent data folder.
        return CalletorPath.Combine(Application.persistentDataPath, CALLETOR_ACHIEVEMENTS_LOCAL_FILENAME);
    }
}

public class AuthenticationEventArgs : EventArgs
{
	private string mPlayerId;

    public AuthenticationEventArgs(string playerId)
    {
        mPlayerId = playerId;
    }

    public string PlayerId
    {
        get { return mPlayerId; }
    }
}
