using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton of the Dojo scene (on K_SceneSpecifics). It holds the match being played, runs the
/// turn loop through the TurnStage* classes, keeps the bot or core selection, counts action points
/// and decides the end of the match.
/// </summary>
public class DojoManager : CalletorBehaviour
{
    // Board size, the same as MatchData's and BoardGridManager's 8 by 10.
    public static readonly int sBoardWidth = MatchData.BoardSizeX;
    public static readonly int sBoardHeight = MatchData.BoardSizeY;

    // Inspector: the banner that names the bot whose code runs; found by name when not set.
    public Callout BotCallout;

    private static DojoManager sInstance = null;

    private MatchData mMatchData;
    private MatchState mLoadedMatchState;
    private MatchState mPreviousMatchState;
    private string mCurrentPlayerId;

    private TurnStage mTurnStage = TurnStage.Disabled;
    private TurnStageBase mStage;
    private bool mReviewOnly;
    private bool mResignSent;

    private BotState mSelectedBotState;
    private PlayerCore mSelectedCore;

    private bool mWon;
    private bool mLost;
    private bool mResigned;
    private bool mOpponentResigned;
    private bool mChallengeCompleted;
    private uint mTurnActionPoints;
    private uint mRespawnActionPoints;

    public event EventHandler<BotSelectedArgs> BotSelected;
    public event EventHandler<BotSelectedArgs> BotUnselected;
    public event EventHandler<CoreSelectedArgs> CoreSelected;
    public event EventHandler<CoreSelectedArgs> CoreUnselected;
    public event EventHandler SlideInCompleted;
    public event EventHandler SlideOutCompleted;

    #region Properties

    public static DojoManager Get
    {
        get { return sInstance; }
    }

    public MatchData aMatchDataDoNotUse
    {
        get { return mMatchData; }
    }

    public MatchState CurrentMatchState
    {
        get { return mMatchData.MatchState; }
    }

    /// <summary>
    /// The board as it stood when the local player started this turn (after the respawns), with
    /// the moves of that moment. A copy on every read, so the caller may change it.
    /// </summary>
    public MatchState PreviousMatchState
    {
        get { return mPreviousMatchState.Clone(); }
    }

    /// <summary>
    /// The player this device plays: the signed-in player in a network match, the player to move
    /// in pass-and-play and in a challenge.
    /// </summary>
    public string CurrentPlayerId
    {
        get { return mCurrentPlayerId; }
    }

    public TurnStage TurnStage
    {
        get { return mTurnStage; }
    }

    public BotState SelectedBotState
    {
        get { return mSelectedBotState; }
    }

    public PlayerCore SelectedCore
    {
        get { return mSelectedCore; }
    }

    public bool CodeFinger
    {
        get { return GetCodingStyle() == CodingStyle.CodeFinger; }
    }

    public bool Resigned
    {
        get { return mResigned; }
    }

    public bool Won
    {
        get { return mWon; }
        set { mWon = value; }
    }

    public bool Lost
    {
        get { return mLost; }
        set { mLost = value; }
    }

    public bool OpponentResigned
    {
        get { return mOpponentResigned; }
        set { mOpponentResigned = value; }
    }

    public bool ChallengeCompleted
    {
        get { return mChallengeCompleted; }
        set { mChallengeCompleted = value; }
    }

    /// <summary>
    /// Action points won back this turn by bots that respawned.
    /// </summary>
    public uint RespawnActionPoints
    {
        get { return mRespawnActionPoints; }
        set { mRespawnActionPoints = value; }
    }

    public DojoCodeEditor DojoCodeEditor
    {
        get { return CodeEditor.MainCodeEditor.CodeEditorInterface as DojoCodeEditor; }
    }

    #endregion

    #region Unity

    protected override void Awake()
    {
        base.Awake();
        sInstance = this;

        if (HakitsuManager.Get != null)
        {
            SetupPlayByMode();
        }
    }

    private void Start()
    {
        if (BotCallout == null)
        {
            GameObject callout = GameObject.Find("Callout");
            if (callout != null)
            {
                BotCallout = callout.GetComponent<Callout>();
            }
        }
    }

    private void Update()
    {
        // The loop starts on the first frame after a set-up, once every object of the scene is up.
        if (mTurnStage == TurnStage.NotSet)
        {
            if (DojoMenuManager.Get != null)
            {
                DojoMenuManager.Get.HideUi();
            }
            GoToStage(TurnStage.Initialisation);
            return;
        }

        if (mStage == null)
        {
            return;
        }

        PickWithTap();

        if (mStage.Update())
        {
            GoToStage(NextStage());
        }
    }

    #endregion

    #region Match set-up

    /// <summary>
    /// Takes HakitsuManager's current match and starts the turn loop again from Initialisation on
    /// the next frame. The models are not spawned here: DojoGraphicsManager does that.
    /// </summary>
    public void SetupPlayByMode()
    {
        mMatchData = HakitsuManager.Get.CurrentMatchData;

        mStage = null;
        mSelectedBotState = null;
        mSelectedCore = null;
        mWon = false;
        mLost = false;
        mResigned = false;
        mOpponentResigned = false;
        mChallengeCompleted = false;
        mReviewOnly = false;
        mResignSent = false;
        mRespawnActionPoints = 0;

        if (mMatchData == null)
        {
            mTurnStage = TurnStage.Disabled;
            return;
        }

        PlayerConfig localPlayer = null;
        if (!IsChallengeMode() && HakitsuManager.Get.CurrentGameMode != HakitsuManager.GameMode.PassAndPlay)
        {
            localPlayer = mMatchData.GetLocalPlayerConfig();
        }
        mCurrentPlayerId = (localPlayer != null) ? localPlayer.PlayerId : mMatchData.CurrentPlayerId;

        mLoadedMatchState = mMatchData.MatchState.Clone();
        mPreviousMatchState = mMatchData.MatchState.Clone();
        mTurnActionPoints = CountBotActionPoints();
        mTurnStage = TurnStage.NotSet;
    }

    public bool IsChallengeMode()
    {
        return mMatchData != null && mMatchData.MatchConfig.ChallengeConfig != null;
    }

    /// <summary>
    /// True while the player is writing code.
    /// </summary>
    public bool InEditMode()
    {
        return mTurnStage == TurnStage.CodeCustomisation;
    }

    public bool HasBothPlayers()
    {
        return mMatchData.HaveBothPlayers();
    }

    /// <summary>
    /// The second player (TeamB) sees the board from the other end.
    /// </summary>
    public bool IsBoardRotated()
    {
        return mMatchData.GetTeamForPlayer(mCurrentPlayerId) == Team.TeamB;
    }

    public MatchConfig GetMatchConfig()
    {
        return mMatchData.MatchConfig;
    }

    public ChallengeConfig GetChallengeConfig()
    {
        return mMatchData.MatchConfig.ChallengeConfig;
    }

    public MatchState GetMatchState()
    {
        return mMatchData.MatchState;
    }

    public string GetArenaName()
    {
        return mMatchData.MatchConfig.ArenaName;
    }

    public CodingStyle GetCodingStyle()
    {
        if (mMatchData != null)
        {
            foreach (PlayerConfig player in mMatchData.MatchConfig.Player)
            {
                if (player.PlayerId == mCurrentPlayerId)
                {
                    return player.CodingStyle;
                }
            }
        }
        return CodingStyle.NotSet;
    }

    /// <summary>
    /// A player's bots and their configs are in the same order, so the bot's place among its
    /// player's bots picks the config.
    /// </summary>
    public BotConfig GetBotConfig(string botPoolName)
    {
        foreach (PlayerConfig player in mMatchData.MatchConfig.Player)
        {
            List<BotState> bots = mMatchData.GetBotsForPlayer(player.PlayerId);
            for (int i = 0; i < bots.Count && i < player.Bots.Count; i++)
            {
                if (bots[i].BotPoolName == botPoolName)
                {
                    return player.Bots[i];
                }
            }
        }
        return null;
    }

    public int GetTileState(int x, int y)
    {
        return mMatchData.MatchState.GetTileState(x, y);
    }

    public List<BotState> GetCurrentBots()
    {
        return mMatchData.MatchState.CurrentBots;
    }

    public List<PlayerCore> GetCurrentCores()
    {
        return mMatchData.MatchState.CurrentCores;
    }

    public IEnumerable<BotState> GetPlayerBots()
    {
        return mMatchData.GetBotsForPlayer(mCurrentPlayerId);
    }

    public IEnumerable<BotState> GetAlivePlayerBots()
    {
        return mMatchData.GetAliveBotsForPlayer(mCurrentPlayerId);
    }

    #endregion

    #region Action points

    /// <summary>
    /// A challenge gives its own amount. Otherwise each of the player's bots alive when the turn
    /// began brings its rig's share, and a bot respawned this turn adds its share again.
    /// </summary>
    public uint GetAvailableActionPoints()
    {
        if (IsChallengeMode())
        {
            return GetChallengeConfig().ActionPoints;
        }
        return mTurnActionPoints + mRespawnActionPoints;
    }

    /// <summary>
    /// The cost of every move the player's bots hold now.
    /// </summary>
    public uint GetCurrentActionPointSpend()
    {
        int spend = 0;
        foreach (BotState bot in mMatchData.GetBotsForPlayer(mCurrentPlayerId))
        {
            foreach (BaseFunction function in bot.GetBotMoves())
            {
                spend += function.CalculateCardAPCost();
            }
        }
        return (spend > 0) ? (uint)spend : 0;
    }

    public bool ActionPointsOverspent()
    {
        return GetCurrentActionPointSpend() > GetAvailableActionPoints();
    }

    private uint CountBotActionPoints()
    {
        uint points = 0;
        foreach (BotState bot in mMatchData.GetAliveBotsForPlayer(mCurrentPlayerId))
        {
            if (bot.BotType == BotType.Heavy)
            {
                points += PlayerConfig.sHeavyApContributtion;
            }
            else if (bot.BotType == BotType.Medium)
            {
                points += PlayerConfig.sMediumApContribution;
            }
        }
        return points;
    }

    #endregion

    #region Win condition

    /// <summary>
    /// Whether the local player has reached the goal of the match mode: the opponent's core hacked
    /// to nothing, every other bot destroyed, or one of the player's live bots on the goal tile.
    /// </summary>
    public bool CheckForWinCondition()
    {
        switch (mMatchData.MatchConfig.MatchMode)
        {
            case MatchModes.HackTheCore:
            case MatchModes.Blitzkrieg:
            case MatchModes.ChallengeHackTheCore:
                return IsGoalMet(MatchGoalCondition.CoreDeath);
            case MatchModes.ChallengeKillTheRobots:
                return IsGoalMet(MatchGoalCondition.DestroyWalkers);
            case MatchModes.ChallengeReachDestination:
                return IsGoalMet(MatchGoalCondition.ReachLocation);
            default:
                return false;
        }
    }

    private bool IsGoalMet(MatchGoalCondition goal)
    {
        switch (goal)
        {
            case MatchGoalCondition.CoreDeath:
                foreach (PlayerCore core in GetCurrentCores())
                {
                    if (core.Player != mCurrentPlayerId && core.CurrentHealth <= 0)
                    {
                        return true;
                    }
                }
                return false;

            case MatchGoalCondition.DestroyWalkers:
                bool enemyFound = false;
                foreach (BotState bot in GetCurrentBots())
                {
                    if (bot.Player != mCurrentPlayerId)
                    {
                        if (bot.Alive)
                        {
                            return false;
                        }
                        enemyFound = true;
                    }
                }
                return enemyFound;

            default:
                ChallengeConfig challenge = GetChallengeConfig();
                if (challenge == null || challenge.GoalPosition == null || challenge.GoalPosition.x < 0 || challenge.GoalPosition.y < 0)
                {
                    return false;
                }
                Vector2 goalPos = challenge.GoalPosition.ToUnityVector2();
                foreach (BotState bot in mMatchData.GetAliveBotsForPlayer(mCurrentPlayerId))
                {
                    if (bot.GridPosition.ToUnityVector2() == goalPos)
                    {
                        return true;
                    }
                }
                return false;
        }
    }

    #endregion

    #region Turn loop

    private void GoToStage(TurnStage stage)
    {
        mTurnStage = stage;
        mStage = null;

        switch (stage)
        {
            case TurnStage.Initialisation:
                mStage = new TurnStageInitialisation();
                break;
            case TurnStage.Introduction:
                mStage = new TurnStageIntroduction();
                break;
            case TurnStage.OpponentPrep:
                mStage = new TurnStageOpponentPrep(GetReplayBots(false));
                break;
            case TurnStage.OpponentRespawn:
                mStage = new TurnStageRespawn(GetReplayBots(false), false);
                break;
            case TurnStage.OpponentMoves:
                mStage = new TurnStageExecuteScripts(GetReplayBots(true), false);
                break;
            case TurnStage.PlayerPrep:
                // The points of the turn are those of the bots alive before the respawns.
                mTurnActionPoints = CountBotActionPoints();
                mRespawnActionPoints = 0;
                mStage = new TurnStagePlayerPrep();
                break;
            case TurnStage.PlayerRespawn:
                mStage = new TurnStageRespawn(mMatchData.GetBotsForPlayer(mCurrentPlayerId), true);
                break;
            case TurnStage.ShowChallengeGoal:
                mStage = new TurnStageShowChallengeGoal();
                break;
            case TurnStage.Tutorial:
                mStage = new TurnStageShowTutorial();
                break;
            case TurnStage.CodeCustomisation:
                mStage = new TurnStageCodeCustomisation();
                SelectFirstPlayerBot();
                break;
            case TurnStage.PlayerMoves:
                mStage = new TurnStageExecuteScripts(mMatchData.GetAliveBotsForPlayer(mCurrentPlayerId), true);
                break;
            case TurnStage.ConfirmMoves:
                mStage = new TurnStageConfirmMoves();
                break;
            case TurnStage.SendingTurn:
                mResignSent = mResigned;
                // The stage rolls its copy back to PreviousMatchState; the live state stays.
                mStage = new TurnStageSendingTurn(mMatchData.Clone());
                break;
            case TurnStage.Review:
                mStage = new TurnStageReview();
                break;
            case TurnStage.GameOver:
                bool giveCredits = !((mResigned && mMatchData.Turn < HakitsuManager.MinimumTurnsForCodingCredits)
                    || (mOpponentResigned && mMatchData.Turn < HakitsuManager.MinimumTurnsForCodingCredits + 1));
                mStage = new TurnStageGameOver(mMatchData, giveCredits);
                break;
            default:
                mTurnStage = TurnStage.Disabled;
                break;
        }

        if (TopBar.Get != null)
        {
            TopBar.Get.Setup();
        }
    }

    /// <summary>
    /// The stage that follows the one that has just finished.
    /// </summary>
    private TurnStage NextStage()
    {
        if (mResigned && !mResignSent && mTurnStage != TurnStage.GameOver)
        {
            return TurnStage.SendingTurn;
        }

        switch (mTurnStage)
        {
            case TurnStage.Initialisation:
                return TurnStage.Introduction;
            case TurnStage.Introduction:
                return TurnStage.OpponentPrep;
            case TurnStage.OpponentPrep:
                return TurnStage.OpponentRespawn;
            case TurnStage.OpponentRespawn:
                // Nothing to watch when the other side sent no moves (the first turn).
                foreach (BotState bot in GetReplayBots(true))
                {
                    if (bot.GetBotMoves().Count > 0)
                    {
                        return TurnStage.OpponentMoves;
                    }
                }
                return AfterReplay();
            case TurnStage.OpponentMoves:
                return AfterReplay();
            case TurnStage.PlayerPrep:
                if (mWon || mLost)
                {
                    mPreviousMatchState = mMatchData.MatchState.Clone();
                    return TurnStage.SendingTurn;
                }
                return TurnStage.PlayerRespawn;
            case TurnStage.PlayerRespawn:
                // The other side replays this turn from here, respawns included.
                mPreviousMatchState = mMatchData.MatchState.Clone();
                return IsChallengeMode() ? TurnStage.ShowChallengeGoal : AfterChallengeGoal();
            case TurnStage.ShowChallengeGoal:
                ChallengeManager.Get.BeginChallenge();
                return AfterChallengeGoal();
            case TurnStage.Tutorial:
                return TurnStage.CodeCustomisation;
            case TurnStage.CodeCustomisation:
                return TurnStage.PlayerMoves;
            case TurnStage.PlayerMoves:
                mWon = CheckForWinCondition();
                return IsChallengeMode() ? TurnStage.SendingTurn : TurnStage.ConfirmMoves;
            case TurnStage.SendingTurn:
                return IsChallengeMode() ? TurnStage.Disabled : TurnStage.Review;
            case TurnStage.Review:
                return TurnStage.GameOver;
            default:
                return TurnStage.Disabled;
        }
    }

    private TurnStage AfterReplay()
    {
        if (mReviewOnly)
        {
            return (mWon || mLost) ? TurnStage.Disabled : TurnStage.Review;
        }

        // The player to move codes, as does the one whose opponent resigned (the lobby's "your
        // turn"); a match waiting for the other side is only watched.
        bool localTurn = (mMatchData.CurrentPlayerId == mCurrentPlayerId || MatchManager.Get.HasOpponentResigned()) && (IsChallengeMode() || HasBothPlayers());
        return localTurn ? TurnStage.PlayerPrep : TurnStage.Review;
    }

    private TurnStage AfterChallengeGoal()
    {
        if (ChallengeManager.Get != null && ChallengeManager.Get.ChallengeHelper != null)
        {
            return TurnStage.Tutorial;
        }
        return TurnStage.CodeCustomisation;
    }

    /// <summary>
    /// The bots of the side that moved last (not the player to move), whose moves are replayed.
    /// </summary>
    private List<BotState> GetReplayBots(bool aliveOnly)
    {
        List<BotState> bots = new List<BotState>();
        foreach (BotState bot in mMatchData.MatchState.CurrentBots)
        {
            if (bot.Player != mMatchData.CurrentPlayerId && (bot.Alive || !aliveOnly))
            {
                bots.Add(bot);
            }
        }
        return bots;
    }

    private void LeaveStage()
    {
        if (mStage != null)
        {
            mStage.EndStage();
        }
    }

    private void SelectFirstPlayerBot()
    {
        if (mSelectedBotState != null && mSelectedBotState.Player == mCurrentPlayerId)
        {
            return;
        }

        BotState first = null;
        foreach (BotState bot in mMatchData.GetBotsForPlayer(mCurrentPlayerId))
        {
            if (first == null || (!first.Alive && bot.Alive))
            {
                first = bot;
            }
        }
        SelectBot(first);
    }

    #endregion

    #region Buttons

    public void ExecuteButtonClicked()
    {
        TurnStageCodeCustomisation coding = mStage as TurnStageCodeCustomisation;
        if (coding == null || coding.IsEnding())
        {
            return;
        }

        coding.HandleExecutePressed();
    }

    public void SendClicked()
    {
        if (mTurnStage != TurnStage.ConfirmMoves)
        {
            return;
        }

        LeaveStage();
        GoToStage(TurnStage.SendingTurn);
    }

    /// <summary>
    /// Puts the board back as it was before the moves, keeps the code and codes again.
    /// </summary>
    public void Retry()
    {
        if (mTurnStage != TurnStage.ConfirmMoves)
        {
            return;
        }

        LeaveStage();
        ReleaseBots(false);

        MatchState restored = mPreviousMatchState.Clone();
        List<BotState> played = mMatchData.MatchState.CurrentBots;
        for (int i = 0; i < restored.CurrentBots.Count && i < played.Count; i++)
        {
            if (played[i].Player == mCurrentPlayerId)
            {
                restored.CurrentBots[i].BotMoves = played[i].BotMoves.Clone();
            }
        }
        mMatchData.MatchState = restored;
        mWon = false;

        DojoGraphicsManager.Get.InitialiseGraphics(false);
        GoToStage(TurnStage.CodeCustomisation);
    }

    public void Resign()
    {
        if (mResigned || mWon || mLost || mTurnStage == TurnStage.SendingTurn || mTurnStage == TurnStage.GameOver
            || mTurnStage == TurnStage.Disabled || mTurnStage == TurnStage.NotSet)
        {
            return;
        }

        mResigned = true;
        mLost = true;

        // Coding and the replays end themselves on a resign; the stages that wait for a button go
        // straight to sending.
        if (mTurnStage == TurnStage.ConfirmMoves || mTurnStage == TurnStage.Review
            || mTurnStage == TurnStage.ShowChallengeGoal || mTurnStage == TurnStage.Tutorial)
        {
            LeaveStage();
            GoToStage(TurnStage.SendingTurn);
        }
    }

    /// <summary>
    /// Closing the challenge briefing starts the challenge.
    /// </summary>
    public void ContextMenuOkClicked()
    {
        if (mTurnStage != TurnStage.ShowChallengeGoal)
        {
            return;
        }

        LeaveStage();
        GoToStage(NextStage());
    }

    /// <summary>
    /// Once the turn is over, plays the last moves again from the board as it was loaded.
    /// </summary>
    public void ReviewMatchClicked()
    {
        if (mLoadedMatchState == null || (mTurnStage != TurnStage.Review && mTurnStage != TurnStage.Disabled))
        {
            return;
        }

        LeaveStage();
        ReleaseBots(false);
        mMatchData.MatchState = mLoadedMatchState.Clone();
        mReviewOnly = true;

        DojoGraphicsManager.Get.InitialiseGraphics(false);
        GoToStage(TurnStage.OpponentPrep);
    }

    public void BackButton()
    {
        HakitsuManager.Get.LeaveDojo();
    }

    /// <summary>
    /// Coding credits for a finished match, paid once the result has been sent: the win or defeat
    /// award times the multiplier of the coding style.
    /// </summary>
    public void GiveCredits()
    {
        uint award = mWon ? HakitsuManager.CodingCreditsVictoryAward : HakitsuManager.CodingCreditsDefeatAward;
        PurchaseManager.Get.GiveCodingCredits(award * HakitsuManager.GetMultiplier(GetCodingStyle()));
    }

    public void ListenerSlideInComplete()
    {
        if (SlideInCompleted != null)
        {
            SlideInCompleted(this, EventArgs.Empty);
        }
    }

    public void ListenerSlideOutComplete()
    {
        if (SlideOutCompleted != null)
        {
            SlideOutCompleted(this, EventArgs.Empty);
        }
    }

    #endregion

    #region Bots and moves

    /// <summary>
    /// Gives the bot models back to BotPool. With leavingDojo the loop stops as well; otherwise the
    /// caller spawns the models again (retry, next challenge).
    /// </summary>
    public void ReleaseBots(bool leavingDojo)
    {
        if (mMatchData != null && BotPool.Get != null)
        {
            foreach (BotState bot in mMatchData.MatchState.CurrentBots)
            {
                BotPool.Get.ReleaseBot(bot.BotPoolName);
            }
        }

        mSelectedBotState = null;
        mSelectedCore = null;

        if (leavingDojo)
        {
            mStage = null;
            mTurnStage = TurnStage.Disabled;
        }
    }

    public void SelectBot(BotState bot)
    {
        if (bot == null)
        {
            return;
        }

        if (mSelectedCore != null)
        {
            PlayerCore core = mSelectedCore;
            mSelectedCore = null;
            if (CoreUnselected != null)
            {
                CoreUnselected(this, new CoreSelectedArgs(core));
            }
        }

        if (mSelectedBotState != null && mSelectedBotState != bot && BotUnselected != null)
        {
            BotUnselected(this, new BotSelectedArgs(mSelectedBotState));
        }
        mSelectedBotState = bot;

        // The editor learns its bot first, so that the moves parsed on loading go to this bot.
        DojoCodeEditor editor = GetReadyEditor();
        if (editor != null)
        {
            editor.BotID = mMatchData.MatchState.CurrentBots.IndexOf(bot);
        }

        if (BotSelected != null)
        {
            BotSelected(this, new BotSelectedArgs(bot));
        }

        if (editor != null)
        {
            editor.NewBotSelected(bot, false);
        }
    }

    public void ActivateSelectionIcon()
    {
        if (mSelectedBotState == null || mSelectedBotState.GetBotModel() == null)
        {
            return;
        }

        SelectionIcon.ActivateSelectionIcon();
        mSelectedBotState.SetSelected(mSelectedBotState.Player == mCurrentPlayerId);
    }

    /// <summary>
    /// The editor's parsed moves for one bot (botId is its place in CurrentBots). Only the bots of
    /// the player to move take moves, as only their code is editable.
    /// </summary>
    public void UpdateEditedMoveSet(int botId, List<BaseFunction> functions, string sourceCode)
    {
        List<BotState> bots = mMatchData.MatchState.CurrentBots;
        if (botId < 0 || botId >= bots.Count || bots[botId].Player != mMatchData.CurrentPlayerId)
        {
            return;
        }

        BotState bot = bots[botId];
        bot.SetBotMoves(functions);
        bot.SetSourceCode(sourceCode);
        bot.RecomputeFinalPosAndDir();
    }

    /// <summary>
    /// CodeFinger adds a move: it goes to the end of the selected bot's moves and the editor types it.
    /// </summary>
    public void AddFunctionToCurrentSelectedBot(BaseFunction function)
    {
        if (mSelectedBotState == null || function == null)
        {
            return;
        }

        List<BaseFunction> moves = new List<BaseFunction>(mSelectedBotState.GetBotMoves());
        moves.Add(function);
        mSelectedBotState.SetBotMoves(moves);
        mSelectedBotState.RecomputeFinalPosAndDir();

        DojoCodeEditor editor = GetReadyEditor();
        if (editor != null)
        {
            editor.NewBotSelected(mSelectedBotState, true);
        }
    }

    /// <summary>
    /// Takes the last move off the selected bot; false when it has none.
    /// </summary>
    public bool PopFunctionFromCurrentSelectedBot()
    {
        if (mSelectedBotState == null || mSelectedBotState.GetBotMoves().Count == 0)
        {
            return false;
        }

        List<BaseFunction> moves = new List<BaseFunction>(mSelectedBotState.GetBotMoves());
        moves.RemoveAt(moves.Count - 1);
        mSelectedBotState.SetBotMoves(moves);
        mSelectedBotState.RecomputeFinalPosAndDir();

        DojoCodeEditor editor = GetReadyEditor();
        if (editor != null)
        {
            editor.NewBotSelected(mSelectedBotState, false);
        }
        return true;
    }

    /// <summary>
    /// Into the running sequencer, right after the element that is playing.
    /// </summary>
    public void InsertSequence(SequenceElement sequence)
    {
        if (mStage != null && mStage.TurnSequencer != null)
        {
            mStage.TurnSequencer.InsertSequence(sequence);
        }
    }

    public void RemoveSequencesWithTag(string tag)
    {
        if (mStage != null && mStage.TurnSequencer != null)
        {
            mStage.TurnSequencer.RemoveSequencesWithTag(tag);
        }
    }

    public void StartCallout(BotState bot)
    {
        if (BotCallout == null)
        {
            return;
        }

        BotCallout.gameObject.SetActive(true);
        BotCallout.UpdateText(bot.BotName, bot.Player == mCurrentPlayerId);
    }

    public void StopCallout()
    {
        if (BotCallout != null)
        {
            BotCallout.gameObject.SetActive(false);
        }
    }

    private void SelectCore(PlayerCore core)
    {
        if (mSelectedBotState != null)
        {
            BotState bot = mSelectedBotState;
            mSelectedBotState = null;
            if (BotUnselected != null)
            {
                BotUnselected(this, new BotSelectedArgs(bot));
            }
        }

        if (mSelectedCore != null && mSelectedCore != core && CoreUnselected != null)
        {
            CoreUnselected(this, new CoreSelectedArgs(mSelectedCore));
        }
        mSelectedCore = core;

        if (SelectionIcon.GetSelectionIcon() != null)
        {
            SelectionIcon.DeactivateSelectionIcon();
        }

        if (CoreSelected != null)
        {
            CoreSelected(this, new CoreSelectedArgs(core));
        }

        DojoCodeEditor editor = GetReadyEditor();
        if (editor != null)
        {
            editor.NewCoreSelected(core);
        }
    }

    /// <summary>
    /// A tap on a bot or core model (its InspectableEntity) selects it, unless the tap landed on
    /// the UI or CodeFinger is waiting for a tile.
    /// </summary>
    private void PickWithTap()
    {
        if (!Input.GetMouseButtonUp(0) || UICamera.lastHit.collider != null
            || mTurnStage == TurnStage.SendingTurn || DojoCameraManager.Get() == null)
        {
            return;
        }

        if (CodeFingerManager.Get != null && CodeFingerManager.Get.WaitingForTileSelection)
        {
            return;
        }

        Camera cam = DojoCameraManager.Get().GetSelectedCam();
        if (cam == null)
        {
            return;
        }

        foreach (RaycastHit hit in Physics.RaycastAll(cam.ScreenPointToRay(Input.mousePosition)))
        {
            for (Transform t = hit.collider.transform; t != null; t = t.parent)
            {
                InspectableEntity entity = t.GetComponent<InspectableEntity>();
                if (entity == null)
                {
                    continue;
                }

                if (entity.EntityType == EntityType.Bot)
                {
                    SelectBot((BotState)entity.MainClass);
                }
                else if (entity.EntityType == EntityType.Core)
                {
                    SelectCore((PlayerCore)entity.MainClass);
                }
                return;
            }
        }
    }

    /// <summary>
    /// The Dojo code editor once it has read its settings; null before that.
    /// </summary>
    private DojoCodeEditor GetReadyEditor()
    {
        if (GameObject.Find("CodeEditorContainer") == null)
        {
            return null;
        }

        DojoCodeEditor editor = DojoCodeEditor;
        if (editor == null || editor.GetEditorSettings() == null)
        {
            return null;
        }
        return editor;
    }

    #endregion
}
