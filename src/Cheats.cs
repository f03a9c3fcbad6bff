/*
 * Collects developer shortcuts as public static methods, each logging a marker line and then
 * calling into a manager singleton such as AuthenticationManager, LeaderboardsManager,
 * AchievementsManager, PurchaseManager or EtcManager. SettingPage finds them by reflection, so
 * every public static method here becomes an entry in its cheat list while the private static
 * handlers stay out of it. The class is abstract, so it cannot be created directly and serves only
 * as a container. Two flows are asynchronous: DeletePlayerMatches requests the match list and
 * deletes each match when it arrives, and TakePhoto chains picker and save events; their handlers
 * unsubscribe themselves so each call handles one reply.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Cheats
{
    protected Cheats()
    {
    }

    public static void TestGameCenterLogin()
    {
        Debug.Log("TestGameCenterLogin *************************** ");
        AuthenticationManager.Get.AuthenticationViaGameCenter();
    }

    public static void TestFacebookLogin()
    {
        Debug.Log("TestFacebookLogin *************************** ");
        AuthenticationManager.Get.AuthenticationViaFacebook();
    }

    public static void DeleteALLMatches()
    {
        Debug.Log("DeleteALLMatches *************************** ");
        // Sends the server's developer request for deleting matches as a whole, unlike
        // DeletePlayerMatches, which deletes only the matches the match list returns.
        CalletorClient.Get.SendDevMatchDeleteAll();
    }

    public static void DeletePlayerMatches()
    {
        Debug.Log("DeletePlayerMatches *************************** ");
        // MatchManager stops listening first so it does not also act on the match list reply; both
        // handlers below restore it.
        MatchManager.Get.DetachFromEvents();
        CalletorClient.Get.MatchesListSucceeded += HandleLoadMatchesSuccess;
        CalletorClient.Get.MatchesListFailed += HandleLoadMatchesFailure;
        // The reply arrives later through MatchesListSucceeded or MatchesListFailed, whichever
        // fires.
        CalletorClient.Get.SendMatchList();
    }

    private static void HandleLoadMatchesFailure(object sender, EventArgsWebError args)
    {
        Debug.LogWarning("LoadMatchesFailure");
        // Both handlers remove both subscriptions, so whichever reply comes first ends the request
        // and a later call starts without duplicate handlers.
        CalletorClient.Get.MatchesListSucceeded -= HandleLoadMatchesSuccess;
        CalletorClient.Get.MatchesListFailed -= HandleLoadMatchesFailure;
        MatchManager.Get.AttachToEvents();
    }

    private static void HandleLoadMatchesSuccess(object sender, EventArgsMatchesList args)
    {
        CalletorClient.Get.MatchesListSucceeded -= HandleLoadMatchesSuccess;
        CalletorClient.Get.MatchesListFailed -= HandleLoadMatchesFailure;

        List<TurnBasedMatch> matches_list = args.Matches;

        foreach (TurnBasedMatch tbm in matches_list)
        {
            // One delete request per listed match; an empty list sends none but still reattaches
            // MatchManager.
            CalletorClient.Get.SendDevMatchDelete(tbm.MatchId);
        }
        MatchManager.Get.AttachToEvents();
    }

    #region Social Cheats

    #region Leaderboards

    public static void LeaderboardsSubmit()
    {
        Debug.Log("AchievementsReset *************************** ");
        LeaderboardsManager.Get.CheatSubmit();
    }

    public static void LeaderboardsGet()
    {
        Debug.Log("AchievementsReset *************************** ");
        LeaderboardsManager.Get.CheatLoad();
    }
    #endregion

    #region Achievements

    public static void AchievementsReset()
    {
        Debug.Log("AchievementsReset *************************** ");
        AchievementsManager.Get.CheatAchievementsReset();
    }

    public static void AchievementsLoad()
    {
        Debug.Log("AchievementsLoad *************************** ");
        AchievementsManager.Get.CheatAchievementsLoad();
    }

    public static void AchievementsWinCodeFinger()
    {
        Debug.Log("AchievementsWinCodeFinger *************************** ");
        AchievementsManager.Get.CheatMatchWon();
    }

    public static void AchievementWin5Partial()
    {
        Debug.Log("AchievementWin5Partial *************************** ");
        AchievementsManager.Get.CheatAchievedWin5Partial();
    }

    public static void AchievementWin5Complete()
    {
        Debug.Log("AchievementWin5Complete *************************** ");
        AchievementsManager.Get.CheatAchievedWin5Complete();
    }

    public static void AchievementWin20()
    {
        Debug.Log("AchievementWin20How *************************** ");
        AchievementsManager.Get.CheatAchievedWin20();
    }
   
    #endregion

    #region Signing
    public static void LogOut()
    {
        Debug.Log("LogOut *************************** ");
        AuthenticationManager.Get.LogOut();
        // Switches to the login menu immediately after logging out.
        MenuManager.Get.ChangeMenuTo(Menu.MenuType.LoginMenu);
    }

    #endregion

    #region UI

    public static void ShowLeaderboard()
    {
    }

    #endregion
    #endregion

    #region Turn Based Cheats

    #region Code Levels
    /// <summary>
    /// Unlock all code levels
    /// </summary>
    public static void UnlockAllCodeLevels()
    {
        Debug.Log("UnlockAllCodeLevels *************************** ");
        ChallengeManager.Get.UnLockAllChallenges();
    }

    #endregion

    #region Free Matches
    public static void SendPasswordCreate()
    {  
        Debug.Log("SendPasswordCreate *************************** ");
    }

    public static void SendUserInitialise()
    {  
        Debug.Log("SendUserInitialise *************************** ");
    }

    #endregion
    #endregion

    #region Ads
    public static void ShowAd()
    {
        Debug.Log("ShowAd *************************** ");
        AdMobComboManager.Get.CreateBanner();
    }

    public static void HideAd()
    {
        Debug.Log("HideAd *************************** ");
        AdMobComboManager.Get.DestroyBanner();
    }

    #endregion

    #region Leaderboard
    public static void AddScoreToTotalWins()
    {
        Debug.Log("AddScoreToTotalWins *************************** ");
        // Reports one win with a fixed coding style and arena name.
        LeaderboardsManager.Get.ReportWin(CodingStyle.CodeFinger, "Foundry_arena");
    }

    public static void PrintNumVictories()
    {
        Debug.Log("PrintNumVictories *************************** ");
        // Both counters are read synchronously and only logged.
        int numVictories = LeaderboardsManager.Get.GetTotalVictories();
        Debug.Log("VICTORIES " + numVictories);
    }

    public static void PrintNumMatches()
    {
        Debug.Log("PrintNumMatches *************************** ");
        int numMatches = LeaderboardsManager.Get.GetNumCompletedMatches();
        Debug.Log("TOTAL MATCHES " + numMatches);
    }

    #endregion
 
    #region Pishthon Shop
    
    /// <summary>
    /// Gives PishthonShop all items to buy
    /// </summary>
    public static void AllItemsInChopShop()
    {
        Debug.Log("AllItemsInChopShop *************************** ");
        // Sets a flag on PurchaseManager; no purchase is made here.
        PurchaseManager.Get.TestAllItemsPurchased = true;
    }

    /// <summary>
    /// Gives 1000 coding credits
    /// </summary>
    public static void Give1000CC()
    {
        Debug.Log("Give1000CC *************************** ");
        // The amount is passed as an unsigned value.
        PurchaseManager.Get.GiveCodingCredits(1000u);
    }

    /// <summary>
    /// Gives 50 bytes
    /// </summary>
    public static void Give50Bytes()
    {
        Debug.Log("Give50Bytes *************************** ");
        PurchaseManager.Get.GiveBytesCheat(50u);
    }

    #endregion

    #region Tutorials
    /// <summary>
    /// Clears the players current save data tutorial list
    /// </summary>
    public static void ResetTutorials()
    {
        Debug.Log("ResetTutorials *************************** ");
        // Clears only the current save data's list; CurrentSaveData must not be null here.
        PlayerManager.Get.CurrentSaveData.ResetTutorials();
    }

    #endregion

    #region Pass and Play

    /// <summary>
    /// Deletes Pass and Play Files
    /// </summary>
    public static void ResetPassAndPlay()
    {
        Debug.Log("DeletePassAndPlayFiles *************************** ");
        // Removes the pass-and-play file if present, then every file in persistentDataPath whose
        // name matches move*.xml.
        string filename = HakitsuManager.Get.PassAndPlayFilename;
        if (System.IO.File.Exists(filename))
        {
            System.IO.File.Delete(filename);
        }

        System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(Application.persistentDataPath);
        // Only the top folder is searched; deleting inside the loop works because GetFiles returns
        // an array built before the loop starts.
        foreach (System.IO.FileInfo fi in dir.GetFiles("move*.xml"))
        {
            Debug.Log("deleting " + fi.FullName);
            fi.Delete();
        }
        
    }
    #endregion

    #region FPS

    public static void ToggleFPSGraph()
    {
        Debug.Log("ToggleFPSGraph *************************** ");
        // Each call flips the FPS graph between shown and hidden.
        FPSManager.Get.Toggle();
    }

    #endregion

    #region Etc

    public static void TakePhoto()
    {
        // Subscribes before prompting so the reply is not missed; each picker handler removes both
        // picker subscriptions, so only one picked or cancelled result is handled.
        EtcManager.Get.ImagePickerChoseImage += HandleImagePicked;
        EtcManager.Get.ImagePickerCancelled += HandleImagePickedCancelled;
        EtcManager.Get.PromptForPhoto(1f, EtcManager.PhotoPromptType.CameraAndAlbum, 0f, true);
    }

    public static void LoadPhoto()
    {
        EtcManager.Get.PromptForLoadFromLocalStorage(1f, EtcManager.PhotoPromptType.CameraAndAlbum, 0f, true);
    }

    private static void HandleImagePicked(object sender, ImagePickerChoseImageEventArgs args)
    {
        Debug.Log("HandleImagePicked");
        Debug.Log(args.Path);

        // Saves the picked image's path to the album; the success and failure handlers each remove
        // both save subscriptions.
        EtcManager.Get.SaveImageToPhotoAlbum(args.Path);
        EtcManager.Get.SaveImageToPhotoAlbumFailed += HandleSavedImageFailed;
        EtcManager.Get.SaveImageToPhotoAlbumSucceeded += HandleSavedImageSucceeded;

        EtcManager.Get.ImagePickerChoseImage -= HandleImagePicked;
        EtcManager.Get.ImagePickerCancelled -= HandleImagePickedCancelled;
    }

    /// <summary>
    /// Takes no parameters, matching how ImagePickerCancelled is declared, unlike the other
    /// handlers which take sender and args.
    /// </summary>
    private static void HandleImagePickedCancelled()
    {
        Debug.Log("HandleImagePickedCancelled");
        EtcManager.Get.ImagePickerChoseImage -= HandleImagePicked;
        EtcManager.Get.ImagePickerCancelled -= HandleImagePickedCancelled;
    }

    private static void HandleSavedImageFailed(object sender, EventArgsMessage e)
    {
        Debug.Log("ToggleFPSGraph *************************** ");
        Debug.Log(e.Message);

        EtcManager.Get.SaveImageToPhotoAlbumFailed -= HandleSavedImageFailed;
        EtcManager.Get.SaveImageToPhotoAlbumSucceeded -= HandleSavedImageSucceeded;
    }

    private static void HandleSavedImageSucceeded(object sender, System.EventArgs args)
    {
        Debug.Log("HandleSavedImageSucceeded");
        
        EtcManager.Get.SaveImageToPhotoAlbumFailed -= HandleSavedImageFailed;
        EtcManager.Get.SaveImageToPhotoAlbumSucceeded -= HandleSavedImageSucceeded;
    }

    public static void ChangePassword()
    {
        UIProfileScreen.Get.ChangePassword("PASSWORD_PLACEHOLDER");
    }

    #endregion
}
