/*
 * Tracks challenge progress: which challenge sets exist and how large they are, how many
 * challenges count as completed for each coding style (those with a nonzero saved star rating),
 * and which coding styles are unlocked. One instance is kept in sInstance and reached through Get.
 * Starting, retrying or advancing builds a MatchData from a text resource and hands it to
 * HakitsuManager, and the current challenge is read back from DojoManager's challenge config each
 * time. When a challenge ends, EvaluateChallengeCompletion works out stars from the remaining
 * action points, then credits and the saved rating, then refreshes the player's coding rank.
 */
using UnityEngine;
using System;

public class ChallengeManager : CalletorBehaviour
{
    // Hack to unlock all challenges, setting this bool to true will enable all challenges.
    public bool UnlockAllChallengesHack = false;

    public readonly string[] CHALLENGE_SET_NAMES = { "bootcamp", "combat", "stealth" };
    /// <summary>
    /// Set sizes, matched by index to CHALLENGE_SET_NAMES: bootcamp 1, combat 10 and stealth 10, so
    /// one coding style has 21 challenges.
    /// </summary>
    private readonly int[] NUM_CHALLENGES_IN_SET = { 1, 10, 10 };
    public const string BOOTCAMP_COLLECTION_NAME = "bootcamp";
    const uint CREDITS_EARNED_FOR_SUCCESS = 50;
    const int CREDITS_EARNED_FOR_FAILURE = 0;
    /// <summary>
    /// GetCreditsEarned returns this when the player already held three stars for the challenge, so
    /// nothing was paid.
    /// </summary>
    const int CREDITS_EARNED_ALREADY = -1;
    const int cMaxStarsPerChallenge = 3;
    const int cNumCodingStyles = 4;

    /// <summary>
    /// The one live instance; Awake sets it and destroys any later copy.
    /// </summary>
    static ChallengeManager sInstance;
    uint mApRemaining;
    int mCreditsEarned;
    int mStarsEarned;
    bool mChallengeComplete;
    bool mPlayIntro;
    ChallengeHelper mChallengerHelper;
    CodingStyle mCodingStyle;

    public static ChallengeManager Get { get { return sInstance; } }
    public CodingStyle CodingStyle { get { return mCodingStyle; } }
    public ChallengeHelper ChallengeHelper { get { return mChallengerHelper; } }
    
    /// <summary>
    /// Read through every time rather than cached, so it always reflects the challenge DojoManager
    /// holds now; RetryChallenge writes Number through it.
    /// </summary>
    ChallengeConfig ChallengeConfig { get { return DojoManager.Get.GetChallengeConfig(); } }

    protected override void Awake()
    {
        base.Awake();
        // A second ChallengeManager destroys its whole GameObject at once, with asset destruction
        // allowed, and returns before it can claim sInstance.
        if (sInstance != null && sInstance != this)
        {
            Debug.Log("EtcManager - we were instantiating a second copy of EtcManager, so destroying this instance");
            DestroyImmediate(base.gameObject, true);
            return;
        }
        else
        {
            sInstance = this;
        }
    }

    void Start()
    {
        // The coding rank depends on saved star ratings, so it is worked out only after the
        // player's save data has loaded.
        PlayerManager.Get.PlayerLoaded += HandlePlayerManagerGetPlayerLoaded;
    }

    void HandlePlayerManagerGetPlayerLoaded(object sender, System.EventArgs e)
    {
        UpdateCodingRank();
        // Unsubscribes after the first load so this handler refreshes the rank only once; later
        // refreshes come from EvaluateChallengeCompletion.
        PlayerManager.Get.PlayerLoaded -= HandlePlayerManagerGetPlayerLoaded;
    }

    // set player rank to the highest coding style that has been unlocked
    void UpdateCodingRank()
    {
        // Checks run from FreeCoding downward and the first unlocked style wins. For example, with
        // bootcamp stars under only AutoComplete and AutoCompleteBoost, the rank becomes
        // AutoComplete; CodeFinger is the fallback.
        if (IsCodingStyleUnlocked(CodingStyle.FreeCoding))
        {
            PlayerManager.Get.CurrentSaveData.CodingRank = CodingStyle.FreeCoding;
        }
        else if (IsCodingStyleUnlocked(CodingStyle.AutoComplete))
        {
            PlayerManager.Get.CurrentSaveData.CodingRank = CodingStyle.AutoComplete;
        }
        else if (IsCodingStyleUnlocked(CodingStyle.AutoCompleteBoost))
        {
            PlayerManager.Get.CurrentSaveData.CodingRank = CodingStyle.AutoCompleteBoost;
        }
        else
        {
            PlayerManager.Get.CurrentSaveData.CodingRank = CodingStyle.CodeFinger;
        }
    }

    public void SetCodingStyle(CodingStyle style)
    {
        mCodingStyle = style;
    }

    public bool AllChallengesCompleted(string collectionName, CodingStyle codeRank)
    {
        // An unknown collection name gives -1, and the array access then throws
        // IndexOutOfRangeException. A set is complete when every challenge in it has a nonzero
        // rating, for example 10 of 10 for combat.
        int set = SetNameToNum(collectionName);
        return NUM_CHALLENGES_IN_SET[set] == NumChallengesCompletedInSet(collectionName, codeRank);
    }

    // Locked if no stars have been earnt in the first challenge of the first set with this coding style.
    bool IsCodingStyleUnlocked(CodingStyle codeRank)
    {
        // Unlocking rests on challenge 0 of bootcamp because EvaluateCreditsEarned stores
        // bootcamp's rating on challenge 0 once bootcamp challenge 2 is passed.
        string setName = CHALLENGE_SET_NAMES[0];
        if (codeRank == CodingStyle.CodeFinger)
        {
            return true;
        }
        int numStars = HakitsuManager.Get.GetStarRating(setName, 0, codeRank);
        return (numStars > 0);
    }

    public int GetTotalStarsEarned()
	{
		return HakitsuManager.Get.GetTotalStarsEarned();
    }

    public int GetTotalStarsEarnedByChallengeSet(CodingStyle codingStyle)
    {
        return HakitsuManager.Get.GetTotalStarsEarnedByChallengeSet(codingStyle);
    }

    public int GetNumCompletedChallengesByCodeRank(CodingStyle codeRank)
    {
        // Adds up completed challenges over all three sets for one style, at most 1 + 10 + 10 =
        // 21.
        int completedNum = 0;
        for (int set = 0; set < CHALLENGE_SET_NAMES.Length; set++)
        {
            completedNum += NumChallengesCompletedInSet(CHALLENGE_SET_NAMES[set], codeRank);
        }
        return completedNum;
    }

    public int GetNumberOfChallengesPerCodeRank()
    {
        // The total for one coding style is 1 + 10 + 10 = 21; GetTotalNumChallenges computes the
        // same sum.
        int numChallenges = 0;
        for (int set = 0; set < CHALLENGE_SET_NAMES.Length; set++)
        {
            numChallenges += NUM_CHALLENGES_IN_SET[set];
        }
        return numChallenges;
    }

    public int GetTotalChallenges()
    {
        // Counts each challenge once per coding style: 21 × 4 = 84.
        int numChallenges = 0;
        for (int set = 0; set < CHALLENGE_SET_NAMES.Length; set++)
        {
            numChallenges += NUM_CHALLENGES_IN_SET[set] * cNumCodingStyles;
        }
        return numChallenges;
    }

    public int GetTotalNumStarsInCodingStyle()
    {
        // The most stars one coding style can give: 21 challenges × 3 stars = 63.
        int totalStars = 0;
        for (int set = 0; set < CHALLENGE_SET_NAMES.Length; set++)
        {
            totalStars += NUM_CHALLENGES_IN_SET[set] * cMaxStarsPerChallenge;
        }
        return totalStars;
    }

    public int GetTotalNumStars()
    {
        // The most stars over all styles: 21 × 4 × 3 = 252.
        int totalStars = 0;
        for (int set = 0; set < CHALLENGE_SET_NAMES.Length; set++)
        {
            totalStars += NUM_CHALLENGES_IN_SET[set] * cNumCodingStyles * cMaxStarsPerChallenge;
        }
        return totalStars;
    }

    public int GetTotalNumChallengesCompleted()
    {
        int totalCompleted = 0;
        for (int set = 0; set < CHALLENGE_SET_NAMES.Length; set++)
        {
            // Adds up over each value of the CodingStyle enum, so this total follows the enum
            // rather than cNumCodingStyles.
            var codingStyles = Utils.GetEnumValues<CodingStyle>();
            foreach (var codingStyle in codingStyles)
            {
                totalCompleted += NumChallengesCompletedInSet(CHALLENGE_SET_NAMES[set], codingStyle);
            }
        }
        return totalCompleted;
    }

    public int GetTotalNumChallenges()
    {
        int numChallenges = 0;
        for (int set = 0; set < CHALLENGE_SET_NAMES.Length; set++)
        {
            numChallenges += NUM_CHALLENGES_IN_SET[set];
        }
        return numChallenges;
    }

	public int SetNameToNum( string setName )
	{
		// Needs an exact, case-sensitive match: combat gives 1 and Combat gives -1, and callers
		// use the result directly as an array index.
		for( int lCount = 0; lCount < CHALLENGE_SET_NAMES.Length; lCount++ )
		{
			if( CHALLENGE_SET_NAMES[lCount] == setName )
			{
				return lCount;
			}
		}

		return -1;
	}

    public void UnLockAllChallenges()
    {
        UnlockAllChallengesHack = true;
    }

    public void CompleteAllChallenges(CodingStyle rank)
    {
    }

    public int NumChallengesCompletedInSet(string setName, CodingStyle codeRank)
    {
        // The set's size bounds the loop. A challenge counts as completed when its saved rating is
        // nonzero, so ratings 3, 0 and 1 for the first three challenges count 2 of them.
        int num = SetNameToNum(setName);
        int completed = 0;
        int maxNum = NUM_CHALLENGES_IN_SET[num];
        int value = 0;
        for (int c = 0; c < maxNum; c++)
        {
            value = HakitsuManager.Get.GetStarRating(setName, c, codeRank);
            if (value == 0)
            {
                continue;
            }
            completed++;
        }
        return completed;
    }

    public bool PlayIntro() { return mPlayIntro; }

    public bool GetChallengeComplete() { return mChallengeComplete; }

    // start challenge for the first time from challenge selection menu
    public void StartChallenge(string collection, int number)
    {
        // Menu numbers start at 1 while challenge numbers start at 0, so menu challenge 1 loads
        // number 0.
        number -= 1;
        // Unlike retry and next, this path enters the dojo and lets the intro play.
        EnterDojo(collection, number, true);
    }

    public void BeginChallenge()
    {
        // The analytics key joins collection and number, so combat and 4 give combat4.
        CalletorAnalytics.ChallengeStart(ChallengeConfig.Collection + ChallengeConfig.Number);
    }

    // generate analytics event for challenge failure
    public void LeaveChallenge()
    {
        // Dropping the helper makes UpdateChallengeHelper and ExecutePressed return at once until
        // a challenge is loaded again.
        mChallengerHelper = null;
        // EvaluateChallengeCompletion sets ChallengeCompleted and reports its own end event, so
        // this failure report covers only leaving an unfinished attempt.
        if (!DojoManager.Get.ChallengeCompleted)
        {
            CalletorAnalytics.ChallengeEnd(ChallengeConfig.Collection + ChallengeConfig.Number);
            CalletorAnalytics.ChallengeScore(ChallengeConfig.Collection + ChallengeConfig.Number, CalletorAnalytics.ChallengeResult.Failed);
        }
    }
    
    // retry after losing
    public void RetryChallenge()
    {
        DojoManager.Get.ReleaseBots(false);	// destroy bots from previous turn

        // make sure we are retrying the first challenge of boot camp if that are our current challenge
        if (ChallengeConfig.Collection == BOOTCAMP_COLLECTION_NAME)
        {
            ChallengeConfig.Number = 0; 
        }

        // Reloads in place through LoadChallenge, so no intro plays and the code editor is reset;
        // a bootcamp retry from number 2 restarts at 0.
        LoadChallenge(ChallengeConfig.Collection, ChallengeConfig.Number);
    }

    public bool IsFirstChallenge()
    {
        return ChallengeConfig.Number == 0;
    }

    public bool GotNextChallenge()
    {
        // Probes for the next challenge's text resource by loading it; a null asset means the
        // collection has no further challenge.
        int number = ChallengeConfig.Number + 1;
        string fileName = ChallengeConfig.MakeLoadFileName(ChallengeConfig.Collection, number);
        TextAsset challengeFileStream = (TextAsset)Resources.Load(fileName, typeof(TextAsset));

        if (challengeFileStream == null)
        {
            return false;
        }

        return true;
    }

    // reset position of bots and load the next sequential challenge after winning, if the next challenge does not exist load menu
    public void LoadNextChallenge()
    {
        // Uses the same number + 1 that GotNextChallenge probes, and releases the finished
        // attempt's bots before the new match loads.
        int number = ChallengeConfig.Number + 1;
        DojoManager.Get.ReleaseBots(false); // destroy bots from previous turn

        // attempt to load the next challenge, if the next turn does not exist then challenge menu will be loaded
        LoadChallenge(ChallengeConfig.Collection, number);
    }

    public Vector2 GetGoalPosition()
    {
        return ChallengeConfig.GoalPosition.ToUnityVector2();//gets goal position by converting serialised position back into vector2. Used by tutorial to highlight grid square
    }

    // returns the number of stars earned for completion
    public int GetStarsEarned()
    {
        return mStarsEarned;
    }

    public int GetCreditsEarned()
    {
        return mCreditsEarned;
    }

    public void EvaluateChallengeCompletion(bool success)
    {
        // Order matters here. ChallengeCompleted is set first so LeaveChallenge won't also report
        // a failure. Stars come before credits because credits compare them with the saved rating.
        // The coding rank is refreshed last because the credit step may save the bootcamp
        // challenge 0 rating that unlocks a style.
        CalletorAnalytics.ChallengeEnd(ChallengeConfig.Collection + ChallengeConfig.Number);

        DojoManager.Get.ChallengeCompleted = true;

        mChallengeComplete = success;

        EvaluateStarsEarned(success);
        EvaluateCreditsEarned();
        UpdateCodingRank();
    }

    public bool IsBootcampRound()
    {
        if (ChallengeConfig.Collection == ChallengeManager.BOOTCAMP_COLLECTION_NAME)
        {
            return true;
        }

        return false;
    }
    
    public void UpdateChallengeHelper()
    {
        // Only bootcamp challenges create a helper, so in other challenges and outside challenge
        // mode these calls return at once.
        if (!DojoManager.Get.IsChallengeMode())
            return;
        if (mChallengerHelper == null)
            return;

        // Ignore when the opponent is moving
        if (DojoManager.Get.SelectedBotState.Player != DojoManager.Get.CurrentPlayerId)
            return;

        mChallengerHelper.Update(DojoManager.Get.SelectedBotState.FinalPosition, DojoManager.Get.SelectedBotState.FinalDir);
    }

    public void ExecutePressed()
    {
        if (!DojoManager.Get.IsChallengeMode())
            return;
        if (mChallengerHelper == null)
            return;

        mChallengerHelper.ExecutePressed();
    }

    int GetNumChallengeSets()
    {
        return CHALLENGE_SET_NAMES.Length;
    }

    // START CHALLENGE MODE METHODS ---------------------------

    void LoadChallenge(string Collection, int Number)
    {
        // Clears any earlier helper first, so a non-bootcamp challenge never keeps a bootcamp
        // helper; bootcamp gets a fresh helper for the given number.
        mChallengerHelper = null;
        if (Collection == ChallengeManager.BOOTCAMP_COLLECTION_NAME)
        {
            mChallengerHelper = new ChallengeHelper(Number);
        }

        MatchData lChallengeData = LoadChallengeData(Collection, Number);
        // A reload skips the intro, unlike EnterDojo, which takes the flag from its caller.
        mPlayIntro = false;

        // In challenge mode for now we are just going to operate as a network game.
        HakitsuManager.Get.CurrentGameMode = HakitsuManager.GameMode.NetworkPlay;
        HakitsuManager.Get.LoadMatch(lChallengeData);
        DojoManager.Get.DojoCodeEditor.ResetEditor(); // Force automatic editor mode off
    }

    void EnterDojo(string Collection, int Number, bool PlayIntro)
    {
        mChallengerHelper = null;
        if (Collection == ChallengeManager.BOOTCAMP_COLLECTION_NAME)
        {
            mChallengerHelper = new ChallengeHelper(Number);
        }

        MatchData lChallengeData = LoadChallengeData(Collection, Number);
        mPlayIntro = PlayIntro;

        // In challenge mode for now we are just going to operate as a network game.
        HakitsuManager.Get.CurrentGameMode = HakitsuManager.GameMode.NetworkPlay;
        HakitsuManager.Get.EnterDojo(lChallengeData);
    }

    MatchData LoadChallengeData(string Collection, int Number)
    {
        string fileName = ChallengeConfig.MakeLoadFileName(Collection, Number);

        // Bootcamp has a separate resource for styles other than CodeFinger, named by adding b to
        // the end of the usual file name.
        if (Collection == BOOTCAMP_COLLECTION_NAME && CodingStyle != CodingStyle.CodeFinger)
        {
            fileName += "b";
        }

        TextAsset challengeFileStream = (TextAsset)Resources.Load(fileName, typeof(TextAsset));

        MatchData lChallengeData = (MatchData)Serialization.DeserialiseFromTextAsset<MatchData>(challengeFileStream);

        // Sets every player in the loaded match to the style chosen through SetCodingStyle,
        // overriding whatever the file stored.
        foreach (PlayerConfig lPlayerConfig in lChallengeData.MatchConfig.Player )
        {
            lPlayerConfig.CodingStyle = CodingStyle;
        }

        return lChallengeData;
    }
    

    void TestChallengeData(MatchModeChallenge newChallenge)
    {
        switch (newChallenge.MatchModeType)
        {
            case MatchModes.ChallengeReachDestination:
                break;
            case MatchModes.ChallengeHackTheCore:
                break;

            // validate bot positions - one of the players has to have bots that are required to be present for this challenge type (robot randomly chooses a player)
            case MatchModes.ChallengeKillTheRobots:
                if (ValidPosition(newChallenge.P2B1StartPosition)) //player 2 has some bots to kill, so validate them
                {
                }
                else if (ValidPosition(newChallenge.P2B2StartPosition))//player 1 has some bots to kill, so validate them
                {
                }
                break;
            default:
                break;
        }

        TestArenaName(newChallenge);

        // logic to lock out scripting and the code editor is internal to challenge helper class!
        if (ValidPosition(newChallenge.P1CorePosition) || ValidPosition(newChallenge.P2CorePosition))
        {
        }

        if (ValidPosition(newChallenge.P1B1StartPosition) || ValidPosition(newChallenge.P1B2StartPosition))
        {
        }
        if (newChallenge.Collection == BOOTCAMP_COLLECTION_NAME)
        {
        }
    }

    void TestArenaName(MatchModeChallenge newChallenge)
    {
        foreach(string name in SelectArena.STR_ARENA_NAMES)
        {
            if(newChallenge.ArenaName == name)
            {
                return;
            }
        }
    }

    /// <summary>
    /// Only -1.0 is treated as invalid; any other float passes, NaN included, because NaN never
    /// equals -1.
    /// </summary>
    bool ValidNumber(float testMe)
    {
        if (testMe == -1.0f)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Rejects null, the empty string and the exact literal Default; the comparison is
    /// case-sensitive, so default in lower case passes.
    /// </summary>
    bool ValidString(string testMe)
    {
        if (testMe == null)
        {
            return false;
        }
        else if (testMe == string.Empty)
        {
            return false;
        }
        else if (testMe == "Default")
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// A negative coordinate on either axis is invalid, so (-1, 4) fails while (0, 0) passes.
    /// </summary>
    bool ValidPosition(Vector2Serializable testMe)
    {
        if (testMe.x < 0.0f)
        {
            return false;
        }
        else if (testMe.y < 0.0f)
        {
            return false;
        }
        return true;
    }

    void EvaluateStarsEarned(bool success)
    {
        // Remaining points decide the rating. For example, 12 available and 8 spent leave 4; with
        // ThreeStarAP 5 and TwoStarAP 2 that gives 2 stars, and 1 left would give 1.
        mApRemaining = DojoManager.Get.GetAvailableActionPoints() - DojoManager.Get.GetCurrentActionPointSpend();

        // A failure gives 0 stars and reports Failed here, because the switch below has no case
        // for 0. A bootcamp success always gets the maximum of 3.
        if (!success)
        {
            mStarsEarned = 0;
            CalletorAnalytics.ChallengeScore(ChallengeConfig.Collection + ChallengeConfig.Number, CalletorAnalytics.ChallengeResult.Failed);
        }
        else if (IsBootcampRound())
        {
            mStarsEarned = cMaxStarsPerChallenge; 
        }
        else if (mApRemaining >= ChallengeConfig.ThreeStarAP)
        {
            mStarsEarned = 3;
        }
        else if (mApRemaining >= ChallengeConfig.TwoStarAP)
        {
            mStarsEarned = 2;
        }
        else
        {
            mStarsEarned = 1;
        }

        switch (mStarsEarned)
        {
            case 3:
                CalletorAnalytics.ChallengeScore(ChallengeConfig.Collection + ChallengeConfig.Number, CalletorAnalytics.ChallengeResult.ThreeStars);
                break;
            case 2:
                CalletorAnalytics.ChallengeScore(ChallengeConfig.Collection + ChallengeConfig.Number, CalletorAnalytics.ChallengeResult.TwoStars);
                break;
            case 1:
                CalletorAnalytics.ChallengeScore(ChallengeConfig.Collection + ChallengeConfig.Number, CalletorAnalytics.ChallengeResult.OneStar);
                break;
            default:
                //no other star rating result should be possible
                break;
        }
    }

    void SaveCreditsEarned(uint numCredits)
    {
        PurchaseManager.Get.GiveCodingCredits( numCredits );
    }

    void EvaluateCreditsEarned()
    {
        // Read before any save, so numStars holds the best rating from earlier attempts and
        // decides whether this result is new.
        int numStars = HakitsuManager.Get.GetStarRating(ChallengeConfig.Collection, ChallengeConfig.Number, CodingStyle);

        //bootcamp stars are stored on challenge 0
        if (IsBootcampRound())
        {
            // Bootcamp pays only once: passing challenge 2 while challenge 0 still has no rating
            // saves the rating on challenge 0 and awards 500 credits. Every other bootcamp result
            // earns 0 and saves nothing.
            mCreditsEarned = 0;
            numStars = HakitsuManager.Get.GetStarRating(ChallengeConfig.Collection, 0, CodingStyle);

            //do we need to give player credits for passing bootcamp?
            if (mStarsEarned > numStars && numStars == 0 && ChallengeConfig.Number == 2)
            {
                HakitsuManager.Get.SaveStarRating(ChallengeConfig.Collection, 0, CodingStyle, mStarsEarned);
                mCreditsEarned = 500;
                SaveCreditsEarned((uint)mCreditsEarned);
            }

            return;
        }
        //for normal challenge
        if (mStarsEarned == 3)
        {
            // if not already earned 3 stars for this challenge yet (first time)
            if (numStars != cMaxStarsPerChallenge)
            {
                // A first three-star result pays 50 times the style's multiplier, so a multiplier
                // of 2 gives 100.
                uint multiplier = HakitsuManager.GetMultiplier(mCodingStyle);
                mCreditsEarned = (int)(CREDITS_EARNED_FOR_SUCCESS * multiplier);
            }
            else
            {
                // The -1 marker tells callers of GetCreditsEarned that the three stars were
                // already held, and the positive check below keeps it from being paid.
                mCreditsEarned = CREDITS_EARNED_ALREADY;
            }
        }
        else
        {
            mCreditsEarned = 0;
        }

        // Only positive amounts are paid, which leaves out both 0 and the -1 marker.
        if (mCreditsEarned > 0)
            SaveCreditsEarned((uint)mCreditsEarned);

        // A rating is saved only when it improves, so a worse retry never lowers stored stars:
        // stored 2 and now 1 leaves 2.
        if (mStarsEarned > numStars)
        {
            HakitsuManager.Get.SaveStarRating(ChallengeConfig.Collection, ChallengeConfig.Number, CodingStyle, mStarsEarned);
        }
    }
}

/// <summary>
/// Pairs a challenge number with a star count; Stars starts at 0 with both constructors.
/// </summary>
public class ChallengeStarRating
{
    public int Number;
    public int Stars;

    public ChallengeStarRating()
    { }

    public ChallengeStarRating(int number)
    {
        Number = number;
    }
}
