/*
 * Turns a turn-based match into the strings and flags a match list shows: the opponent name, the
 * start time text, a relative last-move text, whose turn it is and a status. The match constructor
 * parses the creation time and both participants' last-turn times, then fills in the opponent's
 * details or a default name. It runs GetMatchStatus before GetLastTurnText, so the status and turn
 * flag are set by the time the last-action time is formatted. The parameterless constructor only
 * sets a pass-and-play label. CompareTo orders entries by the stored status, the turn flag and the
 * last-action time.
 */
using System;
using System.Globalization;
using UnityEngine;

public class MatchDisplayInfo : System.IComparable
{
	/// <summary>
	/// Localised status label set by GetMatchStatus. It stays null for the pass-and-play
	/// constructor. In the Unknown cases it holds the raw outcome enum name rather than localised
	/// text.
	/// </summary>
	public string StatusText;

    /// <summary>
    /// Pass-and-play entry with no match: Match is null, MatchStatus keeps its default enum value,
    /// and CompareTo sees mLastAction as DateTime.MinValue.
    /// </summary>
    public MatchDisplayInfo()
    {
        mDisplayName = TextManager.Get.RequestText("MATCH_PASSANDPLAY");
    }

    public MatchDisplayInfo(TurnBasedMatch match)
    {
        mMatch = match;
        TurnBasedParticipant opponent = MatchManager.GetOpponent(match.Participants);
        TurnBasedParticipant player = MatchManager.GetPlayer(match.Participants);

        // All three timestamps use the same fixed, culture-invariant format. DateTime.ParseExact
        // throws a FormatException for any string that differs, for example one without seconds,
        // and an ArgumentNullException for null.
        DateTime matchStartTime = DateTime.ParseExact(match.CreationDateTime, "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
		// The localised MATCH_STARTTIME template gets the short time as argument 0 and the long
		// date as argument 1.
		mMatchStartTime = string.Format( TextManager.Get.RequestText("MATCH_STARTTIME"), matchStartTime.ToShortTimeString(), matchStartTime.ToLongDateString() );
        // Starts as the player's own last turn and is raised to the opponent's if that is later.
        DateTime lastTurn = DateTime.ParseExact(player.LastTurnDateTime, "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);


        // An opponent without a CalletorId counts as no opponent yet. The entry then shows the
        // default name, and mUser and mOpponentId keep their defaults.
        if(opponent == null || string.IsNullOrEmpty(opponent.User.CalletorId))
        {
            mHaveOpponent = false;
            mDisplayName = TextManager.Get.RequestText("MATCH_DEFAULT_OPPONENT_NAME");
        }
        else
        {
            mHaveOpponent = true;
            DateTime opponentLastTurn = DateTime.ParseExact(opponent.LastTurnDateTime, "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
            // Keeps the later of the two last-turn times. For example, player 10:00 and opponent
            // 12:30 gives 12:30.
            lastTurn = DateTime.Compare(opponentLastTurn, lastTurn) > 0 ? opponentLastTurn : lastTurn;
            mDisplayName = opponent.User.Username;
            mOpponentId = opponent.User.CalletorId;
            mUser = opponent.User;
        }
        // Must run after mHaveOpponent is set, because its branches test that flag before touching
        // the opponent. It also reads mMatch, which is assigned above.
        GetMatchStatus(opponent);
        // The last action is the later of the creation time and the last turn, so a last-turn time
        // earlier than creation never makes the match look older than it is.
        mLastAction = DateTime.Compare(matchStartTime, lastTurn) > 0 ? matchStartTime : lastTurn;
        // GetLastTurnText also stores the elapsed time in mTimeSpan, which LastMoveTimeSpan
        // returns.
        mLastMoveText = GetLastTurnText(mLastAction);
    }


    public User User { get { return mUser; } }

    public bool HaveOpponent { get { return mHaveOpponent; } }
    public string OpponentDisplayName { get { return mDisplayName; } }
    public string OpponentId { get { return mOpponentId; } }
    public string MatchStartTime { get { return mMatchStartTime; } }
    public string LastMoveText { get { return mLastMoveText; } }
    public bool MyTurn { get { return mMyTurn; } }
    public TurnBasedMatch Match { get { return mMatch;  } }
    public TimeSpan LastMoveTimeSpan { get { return mTimeSpan; } }
    public Texture2D OpponentTexture { get { return mOpponentPhotoTexture; } }
    public HakitsuStatus MatchStatus {  get { return mStatus; } }

    /// <summary>
    /// Sorts ongoing matches before won or lost ones, because false sorts before true. Within that,
    /// matches where it is the player's turn come first, then the most recent last action. The cast
    /// throws InvalidCastException for any other type, and a null argument throws
    /// NullReferenceException.
    /// </summary>
    int IComparable.CompareTo(object obj)
    {
        MatchDisplayInfo compareToDisplayInfo = (MatchDisplayInfo)obj;
        int ret = LostOrWon().CompareTo(compareToDisplayInfo.LostOrWon());
        if(ret != 0)
        {
            return ret;
        }
        // The operands are swapped so that true (the player's turn) sorts ahead of false.
        ret = compareToDisplayInfo.mMyTurn.CompareTo(mMyTurn);
        if (ret != 0)
        {
            return ret;
        }
        // Swapped again so later actions come first.
        return compareToDisplayInfo.mLastAction.CompareTo(mLastAction);

    }

    /// <summary>
    /// Sets StatusText, mStatus and mMyTurn. The branches are tested in order, so a win is
    /// recognised before the ended check, and a player resignation before the no-opponent check.
    /// Every access to opponent sits behind a mHaveOpponent test, so a null opponent is never
    /// touched.
    /// </summary>
    private void GetMatchStatus(TurnBasedParticipant opponent)
    {
        TurnBasedParticipant player = MatchManager.GetPlayer(mMatch.Participants);
        if(mMatch.CurrentParticipant != null)
        {
            // Compares the current participant's id with the signed-in player's id. With no
            // current participant the flag stays false.
            mMyTurn = mMatch.CurrentParticipant == AuthenticationManager.Get.PlayerId;
        }
       
        // A win is taken from either side: the player is marked Won, or the opponent is marked
        // Lost. A won match is never the player's turn.
        if(player.TurnBasedMatchOutcome == TurnBasedMatchOutcome.Won || ( mHaveOpponent && opponent.TurnBasedMatchOutcome == TurnBasedMatchOutcome.Lost))
        {
            StatusText =  TextManager.Get.RequestText("MATCH_VICTORIOUS");
            mStatus = HakitsuStatus.Won;
            mMyTurn = false;
        }
        else if(mMatch.TurnBasedMatchStatus == TurnBasedMatchStatus.Ended)
        {
            if (player.TurnBasedMatchOutcome == TurnBasedMatchOutcome.Lost || (mHaveOpponent && opponent.TurnBasedMatchOutcome == TurnBasedMatchOutcome.Won))
            {
                StatusText = TextManager.Get.RequestText("MATCH_DEFEATED");
                mStatus = HakitsuStatus.Lost;
            }
            else
            {
                // The match ended with neither a win nor a loss, so the outcome enum's name is
                // shown as it is.
                StatusText = player.TurnBasedMatchOutcome.ToString();
                mStatus = HakitsuStatus.Unknown;
            }
            mMyTurn = false;
        }
        else if(mHaveOpponent && player.TurnBasedMatchOutcome == TurnBasedMatchOutcome.Resigned)
        {
            StatusText = TextManager.Get.RequestText("MATCH_DEFEATED");
            mStatus = HakitsuStatus.Lost;
        }
        else if(!mHaveOpponent )
        {
            StatusText = TextManager.Get.RequestText("MATCH_MATCHMAKING");
            mStatus = HakitsuStatus.MatchMaking;
        }
        else if(mMatch.TurnBasedMatchStatus == TurnBasedMatchStatus.InProgress && mHaveOpponent)
        {
            // An opponent resignation hands the turn to the player.
            if (mMyTurn || opponent.TurnBasedMatchOutcome == TurnBasedMatchOutcome.Resigned)
            {
                mMyTurn = true;
                StatusText = TextManager.Get.RequestText("MATCH_YOURTURN");
            }
            else
            {
                StatusText = TextManager.Get.RequestText("MATCH_OPPONENTTURN");
            }
            mStatus = HakitsuStatus.Open;
        }
        else if(mMatch.TurnBasedMatchStatus == TurnBasedMatchStatus.Requested)
        {
            // A requested match that is not yet in progress shows as an invitation.
            mStatus = HakitsuStatus.Invited;
            StatusText = TextManager.Get.RequestText("MATCH_INVITED");
        }
        else
        {
            // Fallback for any other state: the raw outcome name, Unknown status and not the
            // player's turn.
            StatusText = player.TurnBasedMatchOutcome.ToString();
            mStatus = HakitsuStatus.Unknown;
            mMyTurn = false;
        }
    }

    private bool LostOrWon()
    {
        return MatchStatus == HakitsuStatus.Lost || MatchStatus == HakitsuStatus.Won;
    }

    /// <summary>
    /// Formats the elapsed time since lastTurn in the largest units. Over a day it gives days with
    /// hours; under a day, hours alone or else minutes alone; under a minute, a fixed text. For
    /// example, 2 days 3 hours passes MATCH_LASTMOVEDAYS with 2, a space, and MATCH_LASTMOVEHOURS
    /// with 3 into MATCH_LASTMOVE.
    /// </summary>
    private string GetLastTurnText(DateTime lastTurn)
    {
        // The parsed times carry no kind, so this span is right only if the stored strings are UTC
        // times. A time in the future gives negative components and falls through to the moments
        // text.
        mTimeSpan = DateTime.UtcNow - lastTurn;
        string daySpan = string.Empty;
        string hourSpan = string.Empty;
        string comma = string.Empty;
        
        if(mTimeSpan.Days > 0)
        {
            // Singular or plural text is chosen by the count, so 1 day uses MATCH_LASTMOVEDAY.
            if(mTimeSpan.Days > 1)
            {
                daySpan = string.Format(TextManager.Get.RequestText("MATCH_LASTMOVEDAYS"), mTimeSpan.Days);
            }
            else
            {
                daySpan = string.Format(TextManager.Get.RequestText("MATCH_LASTMOVEDAY"), mTimeSpan.Days);
            }
            if(mTimeSpan.Hours > 0)
            {
                if (mTimeSpan.Hours > 1)
                {
                    hourSpan = string.Format(TextManager.Get.RequestText("MATCH_LASTMOVEHOURS"), mTimeSpan.Hours);
                }
                else
                {
                    hourSpan = string.Format(TextManager.Get.RequestText("MATCH_LASTMOVEHOUR"), mTimeSpan.Hours);
                }
       
            }
            // The separator is added only when there is an hours part, because Days is always
            // above zero in this branch.
            if(mTimeSpan.Hours > 0 && mTimeSpan.Days > 0 )
            {
                comma = " ";
            }
            
            return string.Format( TextManager.Get.RequestText("MATCH_LASTMOVE"), daySpan, comma, hourSpan);
        }
        else
        {
            string minuteSpan = string.Empty;
            // Under a day, hours take priority. When Hours is above zero the minute part stays
            // empty, so 3 hours 20 minutes shows only the hours text.
            if(mTimeSpan.Hours > 0)
            {
                if (mTimeSpan.Hours > 1)
                {
                    hourSpan = string.Format(TextManager.Get.RequestText("MATCH_LASTMOVEHOURS"), mTimeSpan.Hours);
                }
                else
                {
                    hourSpan = string.Format(TextManager.Get.RequestText("MATCH_LASTMOVEHOUR"), mTimeSpan.Hours);
                }
            }
            else if (mTimeSpan.Minutes > 0 )
            {
                if(mTimeSpan.Minutes > 1)
                {
                    minuteSpan = string.Format(TextManager.Get.RequestText("MATCH_LASTMOVEMINUTES"), mTimeSpan.Minutes);
                }
                else
                {
                    minuteSpan = string.Format(TextManager.Get.RequestText("MATCH_LASTMOVEMINUTE"), mTimeSpan.Minutes);
                }
            }
            else
            {
                // Under one minute, or for a future time, a fixed text is returned without
                // MATCH_LASTMOVE.
                return TextManager.Get.RequestText("MATCH_LASTMOVEMOMENTS");

            }

            if (mTimeSpan.Hours > 0 && mTimeSpan.Minutes > 0)
            {
                comma = " ";
            }
            return string.Format(TextManager.Get.RequestText("MATCH_LASTMOVE"), hourSpan, comma, minuteSpan);
        }
    }

    private bool mHaveOpponent;
    private bool mMyTurn;
    private string mDisplayName = string.Empty;
    private string mOpponentId = string.Empty;
    private string mMatchStartTime = string.Empty;
    private string mLastMoveText = string.Empty;
    private Texture2D mOpponentPhotoTexture;
    private TurnBasedMatch mMatch;
    private User mUser;
    /// <summary>
    /// Set once during construction from UtcNow, so it and LastMoveText reflect that moment.
    /// </summary>
    private TimeSpan mTimeSpan;
    private string mPathToOpponentPhoto;
    /// <summary>
    /// The later of the creation time and the last turn; CompareTo uses it as the final
    /// tie-breaker.
    /// </summary>
    private DateTime mLastAction;
    private HakitsuStatus mStatus;
}
