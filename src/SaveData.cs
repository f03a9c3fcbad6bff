/*
 * Holds the player's saved profile: settings flags, account ids, robot configurations, watched
 * tutorials, challenge star ratings and achievement state. Mutators that change saved content
 * raise a dirty flag, which outside code reads with GetNeedSave and resets with ClearNeedSave
 * after writing, so an unchanged profile need not be written again. Initialise fills robot slots 0
 * to 3 with generated heavy bots, taking names from a text asset and weapons from PurchaseManager
 * and WeaponManager. Challenge results are grouped into sets keyed by collection name and coding
 * rank, and each set holds one rating per challenge number.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class SaveData
{
    private int mVersion;
    private bool mAreAdsEnabled = true;
    private bool mAssistedCoding;
    private string mCalletorId;
    private string mGcId;
    private bool mCodeBoost;
    private int mLastCompatibleMatchVersion;
    private bool mFirstAskForReview;

	private bool mHaveSeenFirstChallenge;
	private NewAchievements mNewAchievements = new NewAchievements();
	private AchievementsReportQueue mAchievementsReportQueue = new AchievementsReportQueue();

    private List<TutorialManager.TutorialType> mTutorialWatchedList = new List<TutorialManager.TutorialType>();
    private List<BotConfig> mRobotList = new List<BotConfig>();
    private HakitsuManager.GameMode mGameMode = HakitsuManager.GameMode.NetworkPlay;
    private List<ChallengeSet> mChallengeSets = new List<ChallengeSet>();

    private CodingStyle mRecentCodingStyle = CodingStyle.CodeFinger;
    private CodingStyle mCodingRank = CodingStyle.CodeFinger;
    
    /// <summary>
    /// Starts true, so a freshly built or deserialised object reports that it needs saving until
    /// ClearNeedSave runs. The list, game mode and achievement property setters replace their
    /// object without touching this flag, and edits made straight to the exposed lists also go
    /// unflagged; the helper methods such as AddBot set it.
    /// </summary>
    private bool mNeedSave = true;
    

    public bool AreAdsEnabled
    {
        get
        {
            return mAreAdsEnabled;
        }

        // Unlike the other scalar setters, this one flags a save even when the new value equals
        // the current one.
        set
        {
            mAreAdsEnabled = value;
            mNeedSave = true;
        }
    }

    public int Version
    {
        get
        {
            return mVersion;
        }

        // Only a real change marks the data dirty; SaveDataVersioning.ToFile stamps this before
        // every write.
        set
        {
            if (mVersion != value)
            {
                mVersion = value;
                mNeedSave = true;
            }
        }
    }

    public string CalletorId
    {
        get
        {
            return mCalletorId;
        }

        // C# string == compares by value, so assigning an equal string does not flag a save.
        set
        {
            if (mCalletorId != value)
            {
                mCalletorId = value;
                mNeedSave = true;
            }
        }
    }

    public string GcId
    {
        get
        {
            return mGcId;
        }

        set
        {
            if (mGcId != value)
            {
                mGcId = value;
                mNeedSave = true;
            }
        }
    }

    /// <summary>
    /// Exposes the live list, so adding to it directly skips the dirty flag that
    /// AddTypeToTutorialWatchedList sets.
    /// </summary>
    public List<TutorialManager.TutorialType> TutorialWatchedList
    {
        get
        {
            return mTutorialWatchedList;
        }

        set
        {
            mTutorialWatchedList = value;
        }
    }

    public List<BotConfig> Robots
    {
        get
        {
            return mRobotList;
        }

        set
        {
            mRobotList = value;
        }
    }

    public List<ChallengeSet> ChallengeSets
    {
        get
        {
            return mChallengeSets;
        }

        set
        {
            mChallengeSets = value;
        }
    }

    /// <summary>
    /// Off device the stored mode is ignored and NetworkPlay is reported; the setter still records
    /// the value, so it is returned again once RunningOnDevice is true.
    /// </summary>
    public HakitsuManager.GameMode CurrentGameMode
    {
        get
        {
            if (HakitsuManager.RunningOnDevice)
            {
                return mGameMode;
            }
            else
            {
                return HakitsuManager.GameMode.NetworkPlay;
            }
        }

        set
        {
            mGameMode = value;
        }
    }

    public CodingStyle RecentCodingStyle
    {
        get
        {
            return mRecentCodingStyle;
        }

        set
        {
            if (mRecentCodingStyle != value)
            {
                mRecentCodingStyle = value;
                mNeedSave = true;
            }
        }
    }

    public CodingStyle CodingRank
    {
        get
        {
            return mCodingRank;
        }

        set
        {
            if (mCodingRank != value)
            {
                mCodingRank = value;
                mNeedSave = true;
            }
        }
    }

    public int LastCompatibleMatchVersion
    {
        get
        {
            return mLastCompatibleMatchVersion;
        }

        set
        {
            if (mLastCompatibleMatchVersion != value)
            {
                mLastCompatibleMatchVersion = value;
                mNeedSave = true;
            }
        }
    }

    public bool FirstAskForReview
    {
        get
        {
            return mFirstAskForReview;
        }

        set
        {
            if (mFirstAskForReview != value)
            {
                mFirstAskForReview = value;
                mNeedSave = true;
            }
        }
    }

	public NewAchievements NewAchievements
	{
		get
		{
			return mNewAchievements;
		}
		set
		{
			mNewAchievements = value;
		}
	}

	public AchievementsReportQueue AchievementsReportQueue
	{
		get
		{
			return mAchievementsReportQueue;
		}
		set
		{
			mAchievementsReportQueue = value;
		}
	}

    /// <summary>
    /// Overwrites robot slots 0 to 3 with freshly generated bots; any slots above 3 are kept.
    /// </summary>
    public void Initialise()
    {
        CreateDefaultBots();
    }

    /// <summary>
    /// The expected order is GetNeedSave, write the file, then ClearNeedSave; clearing before the
    /// write would hide an edit made in between.
    /// </summary>
    public bool GetNeedSave()
    {
        return mNeedSave;
    }

    public void ClearNeedSave()
    {
        mNeedSave = false;
    }

    /// <summary>
    /// An empty string counts the same as null, so clearing the id with either value makes this
    /// false.
    /// </summary>
    public bool HaveCalletorId()
    {
        return !string.IsNullOrEmpty(CalletorId);
    }

    public bool HaveGcId()
    {
        return !string.IsNullOrEmpty(GcId);
    }

    /// <summary>
    /// Stores config at index slot, growing the list with null placeholders when needed. Example:
    /// with Count 2 and slot 4, nulls are added at indexes 2 and 3 and the config lands at 4; with
    /// slot 1 the entry at index 1 is overwritten. The dirty flag is set even when the same config
    /// is stored again.
    /// </summary>
    public void AddBot(int slot, BotConfig config)
    {
        mNeedSave = true;

        if (mRobotList.Count > slot)
        {
            mRobotList[slot] = config;
        }
        else
        {
            while (mRobotList.Count < slot)
            {
                mRobotList.Add(null);
            }

            mRobotList.Add(config);
        }
    }

    /// <summary>
    /// Returns null both for slots past the end and for placeholders that AddBot padded with null,
    /// so callers cannot tell the two apart.
    /// </summary>
    public BotConfig GetBot(int slot)
    {
        if (mRobotList.Count > slot)
        {
            return mRobotList[slot];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Empties the watched list so every tutorial counts as unseen; SaveDataVersioning calls this
    /// when upgrading a file that starts at version 0.
    /// </summary>
    public void ResetTutorials()
    {
        mTutorialWatchedList.Clear();
        mNeedSave = true;
    }

    /// <summary>
    /// Appends without checking for duplicates, so one type can appear several times; the lookup
    /// below needs only one occurrence.
    /// </summary>
    public void AddTypeToTutorialWatchedList(TutorialManager.TutorialType tutorialType)
    {
        mTutorialWatchedList.Add(tutorialType);
        mNeedSave = true;
    }

    public bool IsTypeInTutorialWatchedList(TutorialManager.TutorialType tutorialType)
    {
        foreach (TutorialManager.TutorialType type in mTutorialWatchedList)
        {
            if (tutorialType == type)
            {
                return true;
            }
        }

        return false;
    }

    //challenges

    public void SaveStarRating(string collection, int number, CodingStyle codeRank, int starRating)
    {
        // Find-or-create on two levels: first the set for this collection and rank, then the
        // rating for this number inside it. The stars are overwritten, not maxed, so saving 3 and
        // then 1 for the same challenge leaves 1.
        mNeedSave = true;
        
        ChallengeSet challengeSet = FindChallengeSet(collection, codeRank);
        if (challengeSet == null)
        {
            challengeSet = new ChallengeSet(collection, codeRank);
            ChallengeSets.Add(challengeSet);
        }

        ChallengeStarRating challengeResult = FindStarRating(challengeSet, number);
        if (challengeResult == null)
        {
            challengeResult = new ChallengeStarRating(number);
            challengeSet.Ratings.Add(challengeResult);
        }

        challengeResult.Stars = starRating;
    }

    /// <summary>
    /// Returns null when either the set for this collection and rank or the rating for this number
    /// has never been saved.
    /// </summary>
    public ChallengeStarRating GetStarRating(string collection, int number, CodingStyle codeRank)
    {
        ChallengeSet challengeSet = FindChallengeSet(collection, codeRank);

        if (challengeSet == null)
        {
            return null;
        }

        return FindStarRating(challengeSet, number);
    }

    /// <summary>
    /// Sums only the one set matching both collection and rank; an unknown pair gives 0. Example:
    /// ratings of 3, 2 and 0 stars give 5.
    /// </summary>
    public int GetTotalStars(string collection, CodingStyle codeRank)
    {
        ChallengeSet challengeSet = FindChallengeSet(collection, codeRank);

        int totalStarsInChallenge = 0;

        if (challengeSet == null)
        {
            return totalStarsInChallenge;
        }
        
        foreach (ChallengeStarRating starRating in challengeSet.Ratings)
        {
            totalStarsInChallenge += starRating.Stars;
        }

        return totalStarsInChallenge;
    }

    public int GetTotalStarsEarned()
    {
        int totalStarsEarned = 0;

        foreach(ChallengeSet challengeSet in ChallengeSets)
        {
            foreach (ChallengeStarRating starRating in challengeSet.Ratings)
            {
                totalStarsEarned += starRating.Stars;
            }
        }

        return totalStarsEarned;
    }

    /// <summary>
    /// Groups by rank alone, adding up every collection saved under codingStyle.
    /// </summary>
    public int GetTotalStarsEarnedByChallengeSet(CodingStyle codingStyle)
    {
        int totalStarsEarnedbyChallengeSet = 0;

        foreach (ChallengeSet challengeSet in ChallengeSets)
        {
            if (challengeSet.CodingRank != codingStyle)
            {
                continue;
            }
            
            foreach (ChallengeStarRating starRating in challengeSet.Ratings)
            {
                totalStarsEarnedbyChallengeSet += starRating.Stars;
            }
        }

        return totalStarsEarnedbyChallengeSet;
    }

    /// <summary>
    /// Both name and rank must match; the first match wins, and null means no set exists yet.
    /// </summary>
    private ChallengeSet FindChallengeSet(string collection, CodingStyle codingRank)
    {
        foreach (ChallengeSet challengeSet in ChallengeSets)
        {
            if (challengeSet.SetName == collection && challengeSet.CodingRank == codingRank)
            {
                return challengeSet;
            }
        }

        return null;
    }

    private ChallengeStarRating FindStarRating(ChallengeSet challengeSet, int number)
    {
        foreach (ChallengeStarRating starRating in challengeSet.Ratings)
        {
            if (starRating.Number == number)
            {
                return starRating;
            }
        }

        return null;
    }

    /// <summary>
    /// Builds four heavy bots, one per slot 0 to 3, each with a random two-part name, the same two
    /// weapons and body parts numbered by slot.
    /// </summary>
    private void CreateDefaultBots()
    {
        BotNameData botNameData = null;

        // The text asset path comes from TextManager, and the asset is deserialised into two lists
        // of name parts.
        TextAsset textAsset = Resources.Load(TextManager.Get.FileContainingWalkerNames, typeof(TextAsset)) as TextAsset;
        if (textAsset != null)
        {
            botNameData = Serialization.DeserialiseFromTextAsset<BotNameData>(textAsset);
        }

        for (int i = 0; i < 4; i++)
        {
            BotConfig config = new BotConfig();

            // The first part comes from BotNameSet1 and the second from BotNameSet2; the second
            // draw repeats while both indexes are equal, so a name never uses the same position in
            // both lists. Integer Random.Range excludes its upper bound, so each index is a valid
            // position.
            var firstItem = UnityEngine.Random.Range(0, botNameData.BotNameSet1.Count);
            int secondItem;
            do
            {
                secondItem = UnityEngine.Random.Range(0, botNameData.BotNameSet2.Count);
            }
            while (firstItem == secondItem);
                            
            config.Name = string.Format("{0} {1}", botNameData.BotNameSet1[firstItem], botNameData.BotNameSet2[secondItem]);

            config.TheBotLoadOutConfigs = new BotLoadOutConfigs();
            // The slot number is folded into each part name: for i = 2 this gives head_03,
            // pelvis_03, shoulder_armour_03_l and so on.
            config.TheBotLoadOutConfigs.Head = "head_0" + (i + 1);
            config.TheBotLoadOutConfigs.BotRigType = BotType.Heavy;

            config.TheBotLoadOutConfigs.WeaponLeftArm = "rocket_launcher_l";
            config.TheBotLoadOutConfigs.LowerRightArm = "Heavy_Fist";

            WeaponMetaData attachedWeaponMetaData = PurchaseManager.Get.FindWeaponByPrefabName(config.TheBotLoadOutConfigs.WeaponLeftArm);
            WeaponMetaData attachedLowerRightArmMetaData = PurchaseManager.Get.FindWeaponByPrefabName(config.TheBotLoadOutConfigs.LowerRightArm);

            config.WeaponAttached = WeaponManager.CreateWeapon(attachedWeaponMetaData);
            config.WeaponAttachedRightHand = WeaponManager.CreateWeapon(attachedLowerRightArmMetaData);

            // Only the left-arm weapon's functions become bot actions, each carrying its name,
            // argument count and action point cost; the right-hand fist adds none.
            foreach (WeaponFunction wepFn in config.WeaponAttached.WeaponFunctions)
            {
                BotAction botAction = new BotAction(wepFn.FunctionName, wepFn.FunctionArgs.Count, wepFn.ActionPointCost);
                config.Actions.Add(botAction);
            }


            // Slot i gets SKIN_HEAVY_{i+1}; the final else covers i = 3, the last value the loop
            // reaches.
            if (i == 0)
            {
                config.SkinPurchaseId = "SKIN_HEAVY_1";
            }
            else if (i == 1)
            {
                config.SkinPurchaseId = "SKIN_HEAVY_2";
            }
            else if (i == 2)
            {
                config.SkinPurchaseId = "SKIN_HEAVY_3";
            }
            else
            {
                config.SkinPurchaseId = "SKIN_HEAVY_4";
            }
         
            config.TheBotLoadOutConfigs.Pelvis = "pelvis_0" + (i + 1);
            config.TheBotLoadOutConfigs.ShoulderArmourLeft = "shoulder_armour_0" + (i + 1) + "_l";
            config.TheBotLoadOutConfigs.ShoulderArmourRight = "shoulder_armour_0" + (i + 1) + "_r";
            config.TheBotLoadOutConfigs.Torso = "torso_0" + (i + 1);

            config.TheBotLoadOutConfigs.UpperLeftArm = "upper_arm_0" + (i + 1) + "_l";
            config.TheBotLoadOutConfigs.UpperRightArm = "upper_arm_0" + (i + 1) + "_r";

            config.TheBotLoadOutConfigs.UpperLegLeft = "upper_leg_0" + (i + 1) + "_l";
            config.TheBotLoadOutConfigs.UpperLegRight = "upper_leg_0" + (i + 1) + "_r";

            config.TheBotLoadOutConfigs.LowerLegLeft = "lower_leg_0" + (i + 1) + "_l";
            config.TheBotLoadOutConfigs.LowerLegRight = "lower_leg_0" + (i + 1) + "_r";
            
            config.TheBotLoadOutConfigs.FootLeft = "foot_0" + (i + 1) + "_l";
            config.TheBotLoadOutConfigs.FootRight = "foot_0" + (i + 1) + "_r";
            

            AddBot(i, config);
        }

    }
    
    /// <summary>
    /// This and the three achievement methods below flag a save after delegating.
    /// </summary>
    public void SeenAllNewAchievements()
    {
        this.NewAchievements.SeenAllNewAchievements();
        mNeedSave = true;
    }

    public void ReportNewAchievement(AchievementsManager.AchievementType type)
    {
        this.NewAchievements.ReportNewAchievement(type);
        mNeedSave = true;
    }

    public void ReportAchievement(Achievement achievement)
    {
        this.AchievementsReportQueue.ReportAchievement(achievement);
        mNeedSave = true;
    }

    public void AchievementReportSuccess(Achievement achievement)
    {
        this.AchievementsReportQueue.AchievementReportSuccess(achievement);
        mNeedSave = true;
    }

    /// <summary>
    /// Advances the report queue without setting the dirty flag, so any change it makes is written
    /// only when something else flags a save.
    /// </summary>
    public void UpdateReportAchievements()
    {
        this.AchievementsReportQueue.Update();
    }
    
    private static string FetchFileNameForRead(string parameter)
    {
        return string.Format("Text/{0}", parameter);
    }

}
