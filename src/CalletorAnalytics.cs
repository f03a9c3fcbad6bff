/// <summary>
/// Static front for analytics. Initialise picks the platform implementation as the other managers
/// do: AndroidCalletorAnalytics on a device and none otherwise, in which case every call does
/// nothing. Calls made before Initialise also do nothing.
/// </summary>
public static class CalletorAnalytics
{
    /// <summary>
    /// The outcome passed to ChallengeScore, ranging from a failed attempt up to three stars.
    /// </summary>
    public enum ChallengeResult
    {
        Failed,
        OneStar,
        TwoStars,
        ThreeStars
    }

    /// <summary>
    /// Event names as reported, through ToString().
    /// </summary>
    public enum KEvent
    {
        Scene,
        Coding,
        Typing,
        MatchStart,
        MatchWin,
        MatchLose,
        MatchWinTimeout,
        MatchLoseTimeout,
        Resign,
        BuyWithCC,
        BuyWithBytes,
        Arena,
        WeaponCombo,
        MeleeWeapon,
        RangedWeapon,
        PaintJobCombo,
        PaintJob,
        ChassisCombo,
        Chassis,
        Achievement,
        FacebookPost
    }

    /// <summary>
    /// Stays null before Initialise and whenever the game is not running on a device. Every
    /// forwarder below checks it, so in those cases a call costs only a null test.
    /// </summary>
    private static IXPlatformCalletorAnalytics sInterface = null;

    #region Setup

    /// <summary>
    /// Can be called again. Each call replaces the implementation, and off device it clears any
    /// earlier one, so later events are dropped.
    /// </summary>
    public static void Initialise()
    {
        if (HakitsuManager.RunningOnDevice)
        {
            // A fresh implementation is created on each call, and nothing from a previous one is
            // carried over.
            sInterface = new AndroidCalletorAnalytics();
            sInterface.Initialise();
        }
        else
        {
            sInterface = null;
        }
    }

    #endregion

    #region Events

    /// <summary>
    /// The scene identifier is forwarded unchanged. Enter and exit are separate calls, so the
    /// caller decides how they pair up.
    /// </summary>
    public static void SceneEnter(string sceneIdentifier)
    {
        if (sInterface != null) sInterface.SceneEnter(sceneIdentifier);
    }

    public static void SceneExit(string sceneIdentifier)
    {
        if (sInterface != null) sInterface.SceneExit(sceneIdentifier);
    }

    public static void CodingStart()
    {
        if (sInterface != null) sInterface.CodingStart();
    }

    public static void CodingEnd()
    {
        if (sInterface != null) sInterface.CodingEnd();
    }

    /// <summary>
    /// Only win and resign carry a turn count; the loss and timeout forwarders send nothing extra.
    /// </summary>
    public static void MatchWon(int numTurns)
    {
        if (sInterface != null) sInterface.MatchWon(numTurns);
    }

    public static void MatchLost()
    {
        if (sInterface != null) sInterface.MatchLost();
    }

    public static void MatchWonTimeout()
    {
        if (sInterface != null) sInterface.MatchWonTimeout();
    }

    public static void MatchLostTimeout()
    {
        if (sInterface != null) sInterface.MatchLostTimeout();
    }

    public static void Resign(int numTurns)
    {
        if (sInterface != null) sInterface.Resign(numTurns);
    }

    public static void BuyWithCC(string kPurchaseId)
    {
        if (sInterface != null) sInterface.BuyWithCC(kPurchaseId);
    }

    public static void BuyWithBytes(string kPurchaseId)
    {
        if (sInterface != null) sInterface.BuyWithBytes(kPurchaseId);
    }

    public static void ChooseArena(string arenaName)
    {
        if (sInterface != null) sInterface.ChooseArena(arenaName);
    }

    /// <summary>
    /// The four names are forwarded in this order: melee then ranged for the first walker, then the
    /// same for the second.
    /// </summary>
    public static void ChooseWeaponCombo(string walker1Melee, string walker1Ranged, string walker2Melee, string walker2Ranged)
    {
        if (sInterface != null) sInterface.ChooseWeaponCombo(walker1Melee, walker1Ranged, walker2Melee, walker2Ranged);
    }

    public static void ChooseMeleeWeapon(string meleeWeapon)
    {
        if (sInterface != null) sInterface.ChooseMeleeWeapon(meleeWeapon);
    }

    public static void ChooseRangedWeapon(string rangedWeapon)
    {
        if (sInterface != null) sInterface.ChooseRangedWeapon(rangedWeapon);
    }

    /// <summary>
    /// The paint job and chassis combos follow the same pattern with two names, one per side.
    /// </summary>
    public static void ChoosePaintJobCombo(string suit1, string suit2)
    {
        if (sInterface != null) sInterface.ChoosePaintJobCombo(suit1, suit2);
    }

    public static void ChoosePaintJob(string suit)
    {
        if (sInterface != null) sInterface.ChoosePaintJob(suit);
    }

    public static void ChooseChassisCombo(string chassis1, string chassis2)
    {
        if (sInterface != null) sInterface.ChooseChassisCombo(chassis1, chassis2);
    }

    public static void ChooseChassis(string chassis)
    {
        if (sInterface != null) sInterface.ChooseChassis(chassis);
    }

    public static void ChallengeStart(string challengeId)
    {
        if (sInterface != null) sInterface.ChallengeStart(challengeId);
    }

    public static void ChallengeEnd(string challengeId)
    {
        if (sInterface != null) sInterface.ChallengeEnd(challengeId);
    }

    /// <summary>
    /// The result travels as a ChallengeResult value; ChallengeStart and ChallengeEnd carry only
    /// the id.
    /// </summary>
    public static void ChallengeScore(string challengeId, ChallengeResult result)
    {
        if (sInterface != null) sInterface.ChallengeScore(challengeId, result);
    }

    /// <summary>
    /// The interface calls this FacebookPost.
    /// </summary>
    public static void PostedToFacebook()
    {
        if (sInterface != null) sInterface.FacebookPost();
    }

    #endregion
}
