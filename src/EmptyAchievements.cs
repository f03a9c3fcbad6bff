/*
 * Stands in for a platform with no achievements: every request is a no-op except the two loads,
 * which immediately raise their loaded events with empty lists so code waiting on them still moves
 * on. ReportAchievementFinished and LoadAchievementsFailed are never raised here.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class is used as a instead of a platform specific achievements desc.
/// It is used when you don't want to use any achievements on a certain platform.
/// </summary>
public class EmptyAchievements : IXPlatformAchievements
{

    #region IXPlatformAchievements Members

    public event AchievementsManager.AchievementMetadataLoadedEventHandler AchievementMetadataLoaded;
    public event AchievementsManager.AchievementsLoadedEventHandler AchievementsLoaded;
    public event AchievementsManager.ReportAchievementFinishedEventHandler ReportAchievementFinished;
    public event AchievementsManager.LoadAchievementsFailedEventHandler LoadAchievementsFailed;

    private void OnAchievementMetadataLoaded(AchievementMetadataLoadedEventArgs e)
    {
      if (AchievementMetadataLoaded != null)
        AchievementMetadataLoaded(this, e);
    }

    private void OnAchievementsLoaded(AchievementsLoadedEventArgs e)
    {
      if (AchievementsLoaded != null)
        AchievementsLoaded(this, e);
    }

    private void OnReportAchievementFinished(ReportAchievementFinishedEventArgs e)
    {
      if (ReportAchievementFinished != null)
        ReportAchievementFinished(this, e);
    }

    private void OnLoadAchievementsFailed(EventArgsWebError e)
    {
      if (LoadAchievementsFailed != null)
        LoadAchievementsFailed(this, e);
    }

    /// <summary>
    /// No client events exist to attach to, so setup and teardown do nothing.
    /// </summary>
    public void Initialise() { }
    public void AttachToEvents() { }
    public void DetachFromEvents() { }
    public void ResetAchievements() { }
    public void ShowCompletionBannerForAchievements() { }
    public void ReportAchievement(AchievementsManager.AchievementType type, float percentComplete) { }
    public void GetAchievements()
    {
      // Raised synchronously inside the call, so subscribers must be attached beforehand.
      OnAchievementsLoaded(new AchievementsLoadedEventArgs(new List<Achievement>()));
    }
    public void RetrieveAchievementMetadata()
    {
      // An empty metadata list rather than null, so handlers always receive a list they can
      // iterate.
      OnAchievementMetadataLoaded(new AchievementMetadataLoadedEventArgs(new List<AchievementMetaData>()));
    }
    #endregion
}
