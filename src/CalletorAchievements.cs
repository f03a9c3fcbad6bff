/*
 * Adapts the Calletor client to the cross-platform achievements interface: requests go out through
 * the CalletorClient singleton, and its success and failure callbacks are re-raised as this
 * class's own events. AttachToEvents must run before results can arrive, and DetachFromEvents
 * removes the handlers again. Metadata does not come from the client but from a local file, loaded
 * and announced within the same call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Implements the IXPlatformAchievements for all Calletor clients.
/// </summary>
public class CalletorAchievements : IXPlatformAchievements
{
    #region IXPlatformAchievements Members

    public event AchievementsManager.AchievementMetadataLoadedEventHandler AchievementMetadataLoaded;
    public event AchievementsManager.AchievementsLoadedEventHandler AchievementsLoaded;
    public event AchievementsManager.ReportAchievementFinishedEventHandler ReportAchievementFinished;
    public event AchievementsManager.LoadAchievementsFailedEventHandler LoadAchievementsFailed;

    /// <summary>
    /// Each raiser checks for null because invoking an event with no subscribers would throw.
    /// </summary>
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

    public void Initialise()
    {
      // nothing to do...
    }

    private void HandleAchievementMetadataLoaded(List<GameCenterAchievementMetadata> obj)
    {
      // Turns GameCenter metadata into the shared metadata type before announcing it.
      List<AchievementMetaData> achievements = AchievementMetaData.ConvertListOfGameCenterAchievementMetaDataToAchievementMetaData(obj);
      OnAchievementMetadataLoaded(new AchievementMetadataLoadedEventArgs(achievements));
    }


    private void HandleReportAchievementFinished(object sender, EventArgs e)
    {
      // The finished-report args carry only the sender's string form as their text.
      OnReportAchievementFinished(new ReportAchievementFinishedEventArgs(sender.ToString()));
    }

    private void HandleResetSuccess(object sender, EventArgs e)
    {
    }

    private void HandleResetFailed(object sender, EventArgs e)
    {
    }

    public void AttachToEvents()
    {
      // Handlers are wrapped in new delegate objects; removal in DetachFromEvents still works
      // because delegates compare equal by target and method.
      CalletorClient.Get.AchievementsLoadSucceeded += new CalletorClient.EventHandlerAchievementsLoad(HandleAchievementsLoaded);
      CalletorClient.Get.AchievementReportSucceeded += new CalletorClient.EventHandler(HandleReportAchievementFinished);
      CalletorClient.Get.AchievementsResetSucceeded += new CalletorClient.EventHandler(HandleResetSuccess);
      CalletorClient.Get.AchievementsLoadFailed += new CalletorClient.EventHandlerError(HandleAchievementsLoadFailed);
    }

    /// <summary>
    /// Re-raises the client's args object unchanged, so listeners receive the same list instance
    /// the client produced.
    /// </summary>
    void HandleAchievementsLoaded(object sender, AchievementsLoadedEventArgs e)
    {
      foreach (Achievement achievement in e.AchievementsList)
      {
      }
      OnAchievementsLoaded(e);
    }


    public void DetachFromEvents()
    {
      CalletorClient.Get.AchievementsLoadSucceeded -= new CalletorClient.EventHandlerAchievementsLoad(HandleAchievementsLoaded);
      CalletorClient.Get.AchievementReportSucceeded -= new CalletorClient.EventHandler(HandleReportAchievementFinished);
      CalletorClient.Get.AchievementsResetFailed -= new CalletorClient.EventHandlerError(HandleResetFailed);
      CalletorClient.Get.AchievementsLoadFailed -= new CalletorClient.EventHandlerError(HandleAchievementsLoadFailed);
    }

    public void ResetAchievements()
    {
        CalletorClient.Get.SendAchievementsReset();
    }

    public void ShowCompletionBannerForAchievements()
    {
    }

    public void ReportAchievement(AchievementsManager.AchievementType type, float percentComplete)
    {
      // The enum member's name is sent as the achievement identifier, so renaming a member changes
      // what the back end receives.
      CalletorClient.Get.SendAchievementReport(type.ToString(), percentComplete);
    }

    public void GetAchievements()
    {
      CalletorClient.Get.SendAchievementsLoad();
    }


    public void RetrieveAchievementMetadata()
    {
      // Raises AchievementMetadataLoaded before returning, so handlers must be attached first.
      LoadMetaDataFromFile();
    }

    private void LoadMetaDataFromFile()
    {
      List<AchievementMetaData> achievementsMetadata = AchievementMetaData.LoadFromFile();
      AchievementMetadataLoadedEventArgs args = new AchievementMetadataLoadedEventArgs(achievementsMetadata);
      OnAchievementMetadataLoaded(args);
    }
    #endregion

    /// <summary>
    /// Public, unlike the other handlers, and passes the client's web-error args through untouched.
    /// </summary>
    public void HandleAchievementsLoadFailed(object sender, EventArgsWebError e)
    {
      OnLoadAchievementsFailed(e);
    }
}
