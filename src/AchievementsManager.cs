using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementsManager : CalletorBehaviour
{
    /// <summary>
    /// Member names are the achievement ids on the server, the text keys (NAME_TITLE,
    /// NAME_DESCRIPTION_BEFORE/AFTER) and the icon sprite names. AchievementsUI shows values 0 to 14.
    /// </summary>
    public enum AchievementType
    {
        WIN_CODE_FINGER,
        WIN_5,
        WIN_20,
        START_MATCH_1,
        START_MATCH_10,
        KILL_1,
        KILL_50,
        HACK_1,
        HACK_25,
        CODE_LINES_AUTOCOMPLETE_100,
        CODE_LINES_FREE_CODING_100,
        CODE_LINES_FREE_CODING_1000,
        CHALLENGES_BASIC,
        CHALLENGES_COMBAT,
        CHALLENGES_STEALTH,
    }

    public delegate void AchievementMetadataLoadedEventHandler(object sender, AchievementMetadataLoadedEventArgs e);
    public delegate void AchievementsLoadedEventHandler(object sender, AchievementsLoadedEventArgs e);
    public delegate void ReportAchievementFinishedEventHandler(object sender, ReportAchievementFinishedEventArgs e);
    public delegate void LoadAchievementsFailedEventHandler(object sender, EventArgsWebError e);

    /// <summary>
    /// Raised whenever AchievementsList changes.
    /// </summary>
    public event Action AchievementsUpdatedEvent;

    private static AchievementsManager mInstance = null;

    private IXPlatformAchievements mInterface;
    private Dictionary<AchievementType, Achievement> mAchievementsList = new Dictionary<AchievementType, Achievement>();
    private bool mLoaded;
    private bool mLoading;
    private bool mAttached;

    // The queue sends one report at a time; the next finished event confirms this one.
    private Achievement mReportInFlight;

    public static AchievementsManager Get
    {
        get { return mInstance; }
    }

    /// <summary>
    /// The best known state of each achievement the player has made progress on.
    /// </summary>
    public Dictionary<AchievementType, Achievement> AchievementsList
    {
        get { return mAchievementsList; }
    }

    protected override void Awake()
    {
        base.Awake();
        if (mInstance != null && mInstance != this)
        {
            Debug.Log("AchievementsManager - we were instantiating a second copy of AchievementsManager, so destroying this instance");
            DestroyImmediate(gameObject, true);
            return;
        }

        DontDestroyOnLoad(this);
        mInstance = this;

        InitialiseInterface();
    }

    /// <summary>
    /// The client and authentication managers have all awoken by now.
    /// </summary>
    void Start()
    {
        mInterface.AttachToEvents();
        mInterface.AchievementsLoaded += HandleAchievementsLoaded;
        mInterface.LoadAchievementsFailed += HandleLoadAchievementsFailed;
        mInterface.ReportAchievementFinished += HandleReportAchievementFinished;
        AuthenticationManager.Get.AuthenticationSucceeded += HandleAuthenticationSucceeded;
        mAttached = true;
    }

    void OnDestroy()
    {
        if (!mAttached)
        {
            return;
        }

        mInterface.AchievementsLoaded -= HandleAchievementsLoaded;
        mInterface.LoadAchievementsFailed -= HandleLoadAchievementsFailed;
        mInterface.ReportAchievementFinished -= HandleReportAchievementFinished;
        mInterface.DetachFromEvents();
        if (AuthenticationManager.Get != null)
        {
            AuthenticationManager.Get.AuthenticationSucceeded -= HandleAuthenticationSucceeded;
        }
        mAttached = false;
    }

    /// <summary>
    /// Sends the queued reports of the signed-in player (AchievementsReportQueue calls back SendAchievementReport).
    /// </summary>
    void Update()
    {
        if (AuthenticationManager.Get == null || !AuthenticationManager.Get.IsAuthenticated())
        {
            return;
        }
        if (PlayerManager.Get == null || PlayerManager.Get.CurrentSaveData == null)
        {
            return;
        }

        PlayerManager.Get.CurrentSaveData.UpdateReportAchievements();
    }

    #region Queries

    /// <summary>
    /// Sum of the points of the completed achievements.
    /// </summary>
    public int GetPoints()
    {
        int points = 0;
        foreach (KeyValuePair<AchievementType, Achievement> pair in mAchievementsList)
        {
            if (pair.Value.Complete)
            {
                points += GetPointsForAchievementType(pair.Key);
            }
        }
        return points;
    }

    /// <summary>
    /// Number of completed achievements.
    /// </summary>
    public int GetNumAchievements()
    {
        int count = 0;
        foreach (Achievement achievement in mAchievementsList.Values)
        {
            if (achievement.Complete)
            {
                count++;
            }
        }
        return count;
    }

    public int GetTotalAchievements()
    {
        return Enum.GetValues(typeof(AchievementType)).Length;
    }

    public int GetPointsForAchievementType(AchievementType type)
    {
        switch (type)
        {
            case AchievementType.WIN_CODE_FINGER:
            case AchievementType.START_MATCH_1:
            case AchievementType.KILL_1:
            case AchievementType.HACK_1:
                return 10;
            case AchievementType.WIN_5:
            case AchievementType.START_MATCH_10:
            case AchievementType.CODE_LINES_AUTOCOMPLETE_100:
            case AchievementType.CODE_LINES_FREE_CODING_100:
            case AchievementType.CHALLENGES_BASIC:
                return 20;
            case AchievementType.KILL_50:
            case AchievementType.HACK_25:
            case AchievementType.CHALLENGES_COMBAT:
            case AchievementType.CHALLENGES_STEALTH:
                return 30;
            case AchievementType.WIN_20:
            case AchievementType.CODE_LINES_FREE_CODING_1000:
                return 50;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Completed achievements the player has not seen in the achievements menu yet.
    /// </summary>
    public bool HasNewAchievements()
    {
        return HakitsuManager.Get.HasNewAchievements();
    }

    #endregion

    #region Loading and reporting

    /// <summary>
    /// Asks the platform for the player's achievements unless they are loaded or on their way.
    /// AchievementsUpdatedEvent follows when they arrive.
    /// </summary>
    public void LoadIfNeverLoaded()
    {
        if (mLoaded || mLoading)
        {
            return;
        }
        Load();
    }

    /// <summary>
    /// Sends one queued report to the platform.
    /// </summary>
    public void SendAchievementReport(Achievement achievement)
    {
        mReportInFlight = achievement;
        mInterface.ReportAchievement(achievement.ConvertStringToAchievementId(), achievement.PercentageComplete);
    }

    public void ReportKill()
    {
        AddSteps(AchievementType.KILL_1, 1);
        AddSteps(AchievementType.KILL_50, 1);
    }

    public void ReportHack()
    {
        AddSteps(AchievementType.HACK_1, 1);
        AddSteps(AchievementType.HACK_25, 1);
    }

    /// <summary>
    /// A won match; a code-finger win also earns that achievement.
    /// </summary>
    public void ReportWin(CodingStyle codingStyle)
    {
        if (codingStyle == CodingStyle.CodeFinger)
        {
            SetProgress(AchievementType.WIN_CODE_FINGER, 100f);
        }
        AddSteps(AchievementType.WIN_5, 1);
        AddSteps(AchievementType.WIN_20, 1);
    }

    public void ReportStartMatch()
    {
        AddSteps(AchievementType.START_MATCH_1, 1);
        AddSteps(AchievementType.START_MATCH_10, 1);
    }

    /// <summary>
    /// Code-finger lines do not count.
    /// </summary>
    public void ReportValidCodeLine(CodingStyle codingStyle)
    {
        switch (codingStyle)
        {
            case CodingStyle.FreeCoding:
                AddSteps(AchievementType.CODE_LINES_FREE_CODING_100, 1);
                AddSteps(AchievementType.CODE_LINES_FREE_CODING_1000, 1);
                break;
            case CodingStyle.AutoComplete:
            case CodingStyle.AutoCompleteBoost:
                AddSteps(AchievementType.CODE_LINES_AUTOCOMPLETE_100, 1);
                break;
            default:
                break;
        }
    }

    public void ReportBasicChallengesCompleted(int numCompleted, int numChallenges)
    {
        SetProgress(AchievementType.CHALLENGES_BASIC, GetPercentage(numCompleted, numChallenges));
    }

    public void ReportCombatChallengesCompleted(int numCompleted, int numChallenges)
    {
        SetProgress(AchievementType.CHALLENGES_COMBAT, GetPercentage(numCompleted, numChallenges));
    }

    public void ReportStealthChallengesCompleted(int numCompleted, int numChallenges)
    {
        SetProgress(AchievementType.CHALLENGES_STEALTH, GetPercentage(numCompleted, numChallenges));
    }

    #endregion

    #region Cheats

    /// <summary>
    /// A won match at the code-finger level.
    /// </summary>
    public void CheatMatchWon()
    {
        SetProgress(AchievementType.WIN_CODE_FINGER, 100f);
        AddSteps(AchievementType.WIN_5, 1);
        AddSteps(AchievementType.WIN_20, 1);
    }

    public void CheatAchievedWin5Partial()
    {
        AddSteps(AchievementType.WIN_5, 1);
    }

    public void CheatAchievedWin5Complete()
    {
        SetProgress(AchievementType.WIN_5, 100f);
    }

    public void CheatAchievedWin20()
    {
        SetProgress(AchievementType.WIN_20, 100f);
    }

    public void CheatAchievementsLoad()
    {
        Load();
    }

    /// <summary>
    /// Resets the player's achievements on the platform and forgets every local trace of them.
    /// </summary>
    public void CheatAchievementsReset()
    {
        mInterface.ResetAchievements();

        mAchievementsList.Clear();
        mReportInFlight = null;

        if (PlayerManager.Get != null && PlayerManager.Get.CurrentSaveData != null)
        {
            PlayerManager.Get.CurrentSaveData.AchievementsReportQueue.Achievements.Clear();
            HakitsuManager.Get.SeenAllNewAchievements();
        }

        OnAchievementsUpdated();
    }

    #endregion

    #region Private

    private void InitialiseInterface()
    {
        if (HakitsuManager.RunningOnDevice)
        {
            mInterface = new CalletorAchievements();
        }
        else
        {
            mInterface = new EmptyAchievements();
        }
        mInterface.Initialise();
    }

    private void OnAchievementsUpdated()
    {
        if (AchievementsUpdatedEvent != null)
        {
            AchievementsUpdatedEvent();
        }
    }

    private void Load()
    {
        // Set first: a platform may answer before GetAchievements returns.
        mLoading = true;
        mInterface.GetAchievements();
    }

    /// <summary>
    /// How many times the counted event must happen to complete the achievement.
    /// </summary>
    private static int GetTarget(AchievementType type)
    {
        switch (type)
        {
            case AchievementType.WIN_5:
                return 5;
            case AchievementType.WIN_20:
                return 20;
            case AchievementType.START_MATCH_10:
                return 10;
            case AchievementType.KILL_50:
                return 50;
            case AchievementType.HACK_25:
                return 25;
            case AchievementType.CODE_LINES_AUTOCOMPLETE_100:
            case AchievementType.CODE_LINES_FREE_CODING_100:
                return 100;
            case AchievementType.CODE_LINES_FREE_CODING_1000:
                return 1000;
            default:
                return 1;
        }
    }

    private static float GetPercentage(int numCompleted, int numTotal)
    {
        if (numTotal <= 0)
        {
            return 0f;
        }
        return Math.Min(100f, numCompleted * 100f / numTotal);
    }

    /// <summary>
    /// Counts steps more occurrences of a counted event. The count so far comes from the known
    /// percentage.
    /// </summary>
    private void AddSteps(AchievementType type, int steps)
    {
        int target = GetTarget(type);
        int count = 0;
        Achievement current;
        if (mAchievementsList.TryGetValue(type, out current))
        {
            count = Mathf.RoundToInt(current.PercentageComplete * target / 100f);
        }
        count = Math.Min(target, count + steps);
        SetProgress(type, count * 100f / target);
    }

    /// <summary>
    /// Records new progress if it is more than is known: stores it in AchievementsList and queues
    /// the report in the save data, which also flags a completed achievement as new.
    /// </summary>
    private void SetProgress(AchievementType type, float percentage)
    {
        Achievement current;
        if (mAchievementsList.TryGetValue(type, out current)
            && (current.Complete || current.PercentageComplete >= percentage))
        {
            return;
        }

        Achievement achievement = new Achievement();
        achievement.Name = type.ToString();
        achievement.PercentageComplete = percentage;
        achievement.Complete = percentage >= 100f;
        mAchievementsList[type] = achievement;
        HakitsuManager.Get.ReportAchievement(achievement);

        OnAchievementsUpdated();
    }

    private bool TryGetType(Achievement achievement, out AchievementType type)
    {
        type = default(AchievementType);
        if (string.IsNullOrEmpty(achievement.Name)
            || !Enum.IsDefined(typeof(AchievementType), achievement.Name))
        {
            return false;
        }
        type = achievement.ConvertStringToAchievementId();
        return true;
    }

    /// <summary>
    /// Keeps the entry with the higher percentage.
    /// </summary>
    private void Merge(Achievement achievement)
    {
        AchievementType type;
        if (!TryGetType(achievement, out type))
        {
            return;
        }

        Achievement current;
        if (mAchievementsList.TryGetValue(type, out current)
            && (current.Complete || current.PercentageComplete >= achievement.PercentageComplete))
        {
            return;
        }
        mAchievementsList[type] = achievement;
    }

    private void HandleAchievementsLoaded(object sender, AchievementsLoadedEventArgs e)
    {
        mLoading = false;
        mLoaded = true;

        mAchievementsList.Clear();
        if (e.AchievementsList != null)
        {
            foreach (Achievement achievement in e.AchievementsList)
            {
                Merge(achievement);
            }
        }

        // Reports still queued are newer than what the server has confirmed.
        if (PlayerManager.Get != null && PlayerManager.Get.CurrentSaveData != null)
        {
            foreach (Achievement achievement in PlayerManager.Get.CurrentSaveData.AchievementsReportQueue.Achievements)
            {
                Merge(achievement);
            }
        }

        OnAchievementsUpdated();
    }

    private void HandleLoadAchievementsFailed(object sender, EventArgsWebError e)
    {
        Debug.Log("AchievementsManager - loading achievements failed: " + e.ErrorId + " " + e.ErrorMessage);
        // The next LoadIfNeverLoaded tries again.
        mLoading = false;
    }

    private void HandleReportAchievementFinished(object sender, ReportAchievementFinishedEventArgs e)
    {
        if (mReportInFlight == null)
        {
            return;
        }
        Debug.Log("AchievementsManager - report finished: " + e.Identifier + " " + mReportInFlight.Name + " " + mReportInFlight.PercentageComplete);

        HakitsuManager.Get.AchievementReportSuccess(mReportInFlight);
        mReportInFlight = null;
    }

    /// <summary>
    /// A (possibly different) player signed in: what is known belongs to the previous one, so the
    /// new player's achievements are loaded.
    /// </summary>
    private void HandleAuthenticationSucceeded(object sender, AuthenticationEventArgs e)
    {
        mAchievementsList.Clear();
        mReportInFlight = null;
        mLoaded = false;
        Load();
    }

    #endregion
}
