//--------------------------------------------
// Myplatform Interfaces - useful for if we want to run the game in editor or on a plugin we have not built 
//--------------------------------------------
using System;
using System.Collections.Generic;

/// <summary>
/// Contract for the code entry front end: Initialise prepares it, SetListUILabels and SetCodeEditor
/// hand it the labels and editor it works with, GetEditorText returns the entered text as a string
/// array, and OnSubmit is the submit action.
/// </summary>
public interface ICodeEditor
{
    void Initialise();
    void SetListUILabels(IList<UILabel> labels);
    void SetCodeEditor(CodeEditor theEditor);
    string[] GetEditorText();
    CodeEditorSettings GetEditorSettings();
    void OnSubmit();
}

/// <summary>
/// Turn-based match contract. Requests such as ListMatches, ListRequests, FindMatch, SendTurn and
/// LoadMatch return nothing; their outcomes are declared as paired Succeeded and Failed events,
/// together with a separate MatchmakingCancelled event.
/// </summary>
public interface IXPlatformMatch
{
    event MatchManager.ListMatchesEventHandler ListMatchesSucceeded;
    event MatchManager.EventHandler ListMatchesFailed;
    event MatchManager.MatchListRequestsEventHandler MatchListRequestsSucceeded;
    event MatchManager.EventHandler MatchListRequestsFailed;
    event MatchManager.MatchmakingEventHandler MatchmakingSucceeded;
    event MatchManager.EventHandler MatchmakingFailed;
    event MatchManager.EventHandler MatchmakingCancelled;
    event MatchManager.SendMoveEventHandler SendMoveSucceeded;
    event MatchManager.EventHandler SendMoveFailed;
    event MatchManager.LoadMatchEventHandler LoadMatchSucceeded;
    event MatchManager.EventHandler LoadMatchFailed;

    /// <summary>
    /// Read-only state: the interface offers no setters, so only the implementation changes these
    /// values.
    /// </summary>
    string OpponentId    { get; }
    string OpponentAlias { get; }
    bool FirstParticipant { get; }
    int MatchesLost { get; }
    int OpenMatches { get; }
    TurnBasedMatch CurrentMatch { get; }

    void AttachToEvents();
    void DetachFromEvents();
    void ListMatches();
    void ListRequests();
    void FindMatch(MatchManager.Regions region);
    void CreateMatch(MatchData data, string friendId);
    void JoinMatch(MatchData data);
    void Decline(string matchId);

    void SendTurn(MatchData data);
    void SendEndMatch(MatchData data, bool matchWon);

    void SendResign(MatchData data);

    void SendWon(MatchData data);

    /// <summary>
    /// The parameterless overload asks about the current match, while the MatchData overload asks
    /// about the match data passed in.
    /// </summary>
    bool IsCurrentPlayersTurn();
    bool IsCurrentPlayersTurn(MatchData data);
    bool IsMatchOver();
    bool HasOpponentResigned();
    bool HasPlayerResigned();

    void LoadMatch(TurnBasedMatch match);
    bool IsLoadingMatches();        // used to determine whether a return from an open game was expected or not
}

/// <summary>
/// Leaderboard contract: LoadScoresForPlayer, ReportScore and LoadFilteredScores return nothing,
/// and the results are declared as the success and failure event pairs above.
/// </summary>
public interface IXPlatformLeaderboards
{
    event LeaderboardsManager.PlayerLeaderboardsLoaded      PlayerLeaderboardsLoaded;
    event LeaderboardsManager.PlayerLoadLeaderboardsFailed  PlayerLeaderboardsLoadFailed;
    event LeaderboardsManager.ReportWinSucceeded            ReportWinSucceeded;
    event LeaderboardsManager.ReportWinFailed               ReportWinFailed;
    event LeaderboardsManager.FilteredLeaderboardsLoaded    FilteredLeaderboardsLoaded;
    event LeaderboardsManager.FilteredLeaderboardsFailed    FilteredLeaderboardsFailed;

    void AttachToEvents();

    void DetachFromEvents();

    void LoadScoresForPlayer(string playerId, string leaderboardId);

    void ReportScore(string leaderboardId, int score);

    /// <summary>
    /// start and rows select a window of entries, timeScope picks today, month or all time,
    /// sortOrder picks high to low or low to high, and friendsOnly narrows the set.
    /// </summary>
    void LoadFilteredScores(string leaderboardId, int start, int rows, TimeScope timeScope, SortOrder sortOrder, bool friendsOnly);
}

/// <summary>
/// In-app purchase contract keyed by IapType. Outcomes are declared as events, not return values:
/// PurchaseSucceeded, PurchaseFailed and PurchaseCancelled for buying, and the two
/// ProductDataRequest events for product data.
/// </summary>
public interface IXPlatformIap
{
    event IapManager.PurchaseEventHandler   PurchaseSucceeded;
    event EventHandler                      PurchaseFailed;
    event EventHandler                      PurchaseCancelled;
    event EventHandler                      ProductDataRequestSucceeded;
    event EventHandler                      ProductDataRequestFailed;

    void Initialise();

    void AttachToEvents();
    
    void DetachFromEvents();

    bool CanMakePayments();

    void RequestProductData();

    /// <summary>
    /// Returns a struct, so the result can never be null even when no product data is present;
    /// HaveProductData is the check offered for that.
    /// </summary>
    ProductDetails GetProductDetails(IapType iapType);

    bool HaveProductData();

    void Purchase(IapType iapType);

    void RestorePurchases();
}


/// <summary>
/// Social contract: FbLogin and FbRequestMe return nothing, with FbIdSucceeded and FbIdFailed
/// declared for the identity result, while FbCanUserUseComposer and FbPostImage answer at once with
/// a bool.
/// </summary>
public interface IXPlatformSocial
{
    event SocialManager.EventHandlerFbId FbIdSucceeded;
    event SocialManager.EventHandlerMessage FbIdFailed;

    void Init();

    void FbLogin();

    bool FbCanUserUseComposer();

    bool FbPostImage(string label, string imagePath);

    void FbRequestMe();
}

public interface IXPlatformAchievements
{
    event AchievementsManager.AchievementMetadataLoadedEventHandler     AchievementMetadataLoaded;
    event AchievementsManager.AchievementsLoadedEventHandler            AchievementsLoaded;
    event AchievementsManager.ReportAchievementFinishedEventHandler     ReportAchievementFinished;
    event AchievementsManager.LoadAchievementsFailedEventHandler        LoadAchievementsFailed;

    void AttachToEvents();

    void DetachFromEvents();

    void GetAchievements();

    void RetrieveAchievementMetadata();

    void ResetAchievements();

    void ShowCompletionBannerForAchievements();

    /// <summary>
    /// percentComplete is a float, so partial progress can be reported, not only done or not done.
    /// </summary>
    void ReportAchievement(AchievementsManager.AchievementType type, float percentComplete);

    void Initialise();
}

/// <summary>
/// Account contract. The two Authenticate overloads differ in shape: the parameterless one returns
/// a bool, while the email and password form returns nothing and relies on AuthenticationSucceeded
/// and AuthenticationFailed for its result.
/// </summary>
public interface IXPlatformAuthentication
{
    event CalletorClient.EventHandler                  CreateUserSucceeded;
    event CalletorClient.EventHandlerError             CreateUserFailed;
    event CalletorClient.EventHandlerMessage           ChangeEmailSucceeded;
    event CalletorClient.EventHandlerError             ChangeEmailFailed;
    event CalletorClient.EventHandler                  ResetPasswordSucceeded;
    event CalletorClient.EventHandler                  ChangePasswordSucceeded;
    event CalletorClient.EventHandlerError             PasswordChangeFailed;
    event CalletorClient.EventHandlerError             ResetPasswordFailed;
    event AuthenticationManager.AuthenticationEventHandler   AuthenticationSucceeded;
    event CalletorClient.EventHandlerError             AuthenticationFailed;
    event CalletorClient.EventHandlerError             PhotoLoadedFailed;
    event AuthenticationManager.EventHandler        PhotoLoaded;

    string PlayerId    { get; }
    string PlayerAlias { get; }
    string PlayerPhoto { get; }

    bool ReceivedAuthResponse { get; }

    void AttachToEvents();

    void ChangeEmail(string newEmail, string password);

    void DetachFromEvents();

    bool Authenticate();

    bool IsAuthenticated();

    void Authenticate(string email, string password);

    /// <summary>
    /// createToken defaults to true, so leaving out the argument passes true; the same holds for
    /// AuthenticateViaGameCenter.
    /// </summary>
    void AuthenticateViaFacebook(bool createToken = true);

    void AuthenticateViaGameCenter(bool createToken = true);

    void CreateUser(string email, string password, string username);

    void ResetPassword(string email);

    void ChangePassword(string oldPassword, string newPassword);

    void PhotoSet(string pathToJPG);

    void LogOut();

    LoginType GetLoginType();
}

public interface IXPlatformForceUpdate
{
    bool IgnoreVersionCheck { get; }

    void CheckForUpdate();

    void Initialise();
}

public interface IXPlatformEtc
{
    event EtcManager.ImagePickerChoseImageEventHandler      ImagePickerChoseImage;
    event Action                                            ImagePickerCancelled;
    event EtcManager.ImagePickerChoseImageEventHandler      LoadImageFromAlbum;
    event EtcManager.EventHandler                           LoadImageFromAlbumCancelled;
    event EtcManager.EventHandler                           SaveImageToPhotoAlbumSucceeded;
    event EtcManager.SaveImageToPhotoAlbumFailedEventHandler SaveImageToPhotoAlbumFailed;

    void AttachToEvents();

    void DetachFromEvents();

    void AskForReview();

    void ConditionalAskForReview();

    bool MailComposerAvailable();

    void ShowMailComposer(string address, string subject, string body, bool isHTML);

    void SaveImageToPhotoAlbum(string path);

    void ResizeImageAtPath(string path, float width, float height);

    /// <summary>
    /// PromptForPhoto and PromptForLoadFromLocalStorage take the same parameters: target size,
    /// prompt type, JPEG compression amount, and whether editing is allowed.
    /// </summary>
    void PromptForPhoto(float scaledToSize, EtcManager.PhotoPromptType promptType, float jpegCompression, bool allowsEditing);

    void PromptForLoadFromLocalStorage(float scaledToSize, EtcManager.PhotoPromptType promptType, float jpegCompression, bool allowsEditing);
}

public interface IXPlatformGameCenter
{
    event GcManager.EventHandlerGCAuth GCAuthSucceeded;
    event GcManager.EventHandlerMessage GCAuthFailed;

    void Authenticate();

    bool IsAuthenticated();

    void AttachToEvents();

    void DetachFromEvents();
}

/// <summary>
/// The device token comes back as raw bytes rather than as a string.
/// </summary>
public interface IXPlatformNotifications
{
    void Initialise();
    byte[] GetIosDeviceToken();
}

/// <summary>
/// Analytics contract in which every call returns void; the start and end pairs for coding, typing
/// and challenges mark the two ends of an activity.
/// </summary>
public interface IXPlatformCalletorAnalytics
{
    void Initialise();

    void SetUserId(string id, bool isUnderage);
    void SceneEnter(string sceneIdentifier);
    void SceneExit(string sceneIdentifier);
    void CodingStart();
    void CodingEnd();
    void TypingStart();
    void TypingEnd();
    void MatchStart();
    void MatchWon(int numTurns);
    void MatchLost();
    void MatchWonTimeout();
    void MatchLostTimeout();
    void Resign(int numTurns);
    void BuyWithCC(string kPurchaseId);
    void BuyWithBytes(string kPurchaseId);
    void ChooseArena(string arenaName);
    void ChooseWeaponCombo(string walker1Melee, string walker1Ranged, string walker2Melee, string walker2Ranged);
    void ChooseMeleeWeapon(string meleeWeapon);
    void ChooseRangedWeapon(string rangedWeapon);
    void ChoosePaintJobCombo(string suit1, string suit2);
    void ChoosePaintJob(string suit);
    void ChooseChassisCombo(string chassis1, string chassis2);
    void ChooseChassis(string chassis);
    void ChallengeStart(string challengeId);
    void ChallengeEnd(string challengeId);
    void ChallengeScore(string challengeId, CalletorAnalytics.ChallengeResult result);
    void AchievementGained(string achievementId);
    void FacebookPost();
}

/// <summary>
/// Friends contract: each request returns nothing and has a success event plus an EventArgsWebError
/// failure event, such as AddFriend with FriendAdded and FriendAddingFail.
/// </summary>
public interface IXPFriends
{
    event FriendsManager.FriendListEventHandler            FriendListSucceeded;
    event EventHandler<EventArgs>                          FriendConfirmed;
    event EventHandler<EventArgs>                          FriendBlocked;
    event EventHandler<EventArgs>                          FriendRemoved;
    event EventHandler<EventArgs>                          FriendAdded;
    event CalletorClient.EventHandlerFindUsers                FoundUserByCalletorId;
    event CalletorClient.EventHandlerFindUser                 FindByFacebookIdSucceeded;
    event EventHandler<EventArgsWebError>                  FriendListFail;
    event EventHandler<EventArgsWebError>                  FriendConfirmationFail;
    event EventHandler<EventArgsWebError>                  FriendBlockFail;
    event EventHandler<EventArgsWebError>                  FriendRemoveFail;
    event EventHandler<EventArgsWebError>                  FriendAddingFail;
    event EventHandler<EventArgsWebError>                  FriendFindByUserNameFail;
    event EventHandler<EventArgsWebError>                  FindByFacebookIdFailed;

    void AttachToEvents();

    void DetachFromEvents();

    void ListFriends();

    void AddFriend(string friendId);

    void ConfirmFriend(string friendId);

    void BlockFriend(string friendId);

    void RemoveFriend(string friendId);

    /// <summary>
    /// Takes a user name; answers come through FoundUserByCalletorId or FriendFindByUserNameFail.
    /// </summary>
    void RequestCalletorId(string userName);

    /// <summary>
    /// Takes a Facebook id; FindByFacebookIdSucceeded and FindByFacebookIdFailed are the matching
    /// events.
    /// </summary>
    void ImportFromFacebook(string facebookId);
}

/// <summary>
/// The generic Initialise lets one interface cover purchase widgets for different item types.
/// </summary>
internal interface I_UIPurchaseItem
{        
    void Initialise<T>(T item);

    void PurchaseItem();
}
