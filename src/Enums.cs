/*
 * Defines the game's shared enumerations for arenas, bot and weapon kinds, match modes and turn
 * stages, purchases and currencies, web error codes, sound effects and log-message filters. Many
 * reserve 0 for NotSet, so a defaulted field reads as unset, but some put a real member at 0
 * instead. The types hold no logic, so changing an explicit number changes what any stored or cast
 * integer means.
 */
using System;

public enum ArenaTypeEnum
{
    town_arena = 0,
    rig_arena  = 1,
    rock_arena = 2,
    Foundry_arena = 3
}

public enum BotSubClass
{
    NotSet = 0,
    Training = 1
}

/// <summary>
/// Four names share 0, so NotSet, InvalidBot, None and Undefined compare equal and cannot be told
/// apart at run time; Heavy and Medium are the only distinct kinds.
/// </summary>
public enum BotType
{
    NotSet = 0,
    InvalidBot = 0,
    None = 0,
    Undefined = 0,
    Heavy = 1,
    Medium = 2
}

public enum BundleType
{
    NotSet = 0,
    Chassis = 1,
    Suit = 2,
    Paint = 3
}

public enum Certificate
{
    NotSet = 0,
    WinBeginner = 1,
    WinJuniorCoder = 2,
    WinCoder = 3,
    WinHacker = 4,
    CompleteBasicChallenges = 5,
    CompleteCombatChallenges = 6,
    CompleteStealthChallenges = 7
}

public enum EntityType
{
    NotSet = 0,
    Bot = 1,
    Core = 2,
}

/// <summary>
/// Numbering matches SequenceElementType only for Move through Sentry; after that the same names
/// differ, for example Slash is 10 here and 6 there, so a cast between the two types maps by
/// number, not by name.
/// </summary>
public enum FunctionType
{
    NotSet = 0,
    Move = 1,
    Turn = 2,
    Attack = 3,
    Hack = 4,
    Sentry = 5,
    Punch = 6,
    StrongPunch = 7,
    FireRocket = 8,
    FireLaser = 9,
    Slash = 10
}

public enum GameType
{
    NotSet = 0,
    Local = 1,
    AI = 2,
    Multiplayer = 3
}

public enum HackableState
{
    NotSet = 0,
    Hacked = 1,
    Respawning = 2
}

public enum MarketplaceCategory
{
    NotSet = 0,
    Weaponry = 1,
    CodeWalker = 2,
    NotForIndividualSale = 3
}

public enum MatchModes
{
    NotSet = 0,
    HackTheCore = 1,
    Blitzkrieg = 2,
    ChallengeReachDestination = 3,
    ChallengeHackTheCore = 4,
    ChallengeKillTheRobots = 5,
    Bootcamp = 6
}

/// <summary>
/// No explicit values, so CoreDeath is 0 and is also the default; there is no NotSet member.
/// </summary>
public enum MatchGoalCondition
{
    CoreDeath,
    DestroyWalkers,
    ReachLocation
}

public enum MoveCheckResult
{
    NotSet = 0,
    Valid = 1,
    Blocked = 2
}

public enum PurchaseItemType
{
    NotSet = 0,
    Weapon = 1,
    Chassis = 2,
    Suit = 3,
    Skin = 4,
    Bundle = 5,
    CodeWalkerSlot = 6
}

// If changing this, also change
// 1. SkinPacks.xml

public enum TypeOfWeapon
{
    NotSet = 0,
    RocketLauncher = 1,
    Laser = 2,
    PowerGauntlet = 3,
    Chaintana = 4,
    RocketLauncherLight = 5,
    RocketLauncherHeavy = 6,
    RocketLauncherElectric = 7,
    RocketLauncherFire = 8,
    LaserLight = 9,
    LaserHeavy = 10,
    LaserElectric = 11,
    LaserFire = 12,
    PowerGauntletLight = 13,
    PowerGauntletHeavy = 14,
    PowerGauntletElectric = 15,
    PowerGauntletFire = 16,
    ChaintanaLight = 17,
    ChaintanaHeavy = 18,
    ChaintanaElectric = 19,
    ChaintanaFire = 20,
    /// <summary>
    /// From Pounder at 21 up to GatlingGunFire at 55, each base weapon is followed by its Light,
    /// Heavy, Electric and Fire forms, so a variant equals the base plus its WeaponClassDisplayName
    /// value: RailGun 26 plus Electric 3 gives RailGunElectric 29. The four weapons above do not
    /// follow this layout, since their variants start at 5.
    /// </summary>
    Pounder = 21,
    PounderLight = 22,
    PounderHeavy = 23,
    PounderElectric = 24,
    PounderFire = 25,
    RailGun = 26,
    RailGunLight = 27,
    RailGunHeavy = 28,
    RailGunElectric = 29,
    RailGunFire = 30,
    PowerSaw = 31,
    PowerSawLight = 32,
    PowerSawHeavy = 33,
    PowerSawElectric = 34,
    PowerSawFire = 35,
    FlameThrower = 36,
    FlameThrowerLight = 37,
    FlameThrowerHeavy = 38,
    FlameThrowerElectric = 39,
    FlameThrowerFire = 40,
    LaserAxe = 41,
    LaserAxeLight = 42,
    LaserAxeHeavy = 43,
    LaserAxeElectric = 44,
    LaserAxeFire = 45,
    CombatRifle = 46,
    CombatRifleLight = 47,
    CombatRifleHeavy = 48,
    CombatRifleElectric = 49,
    CombatRifleFire = 50,
    GatlingGun = 51,
    GatlingGunLight = 52,
    GatlingGunHeavy = 53,
    GatlingGunElectric = 54,
    GatlingGunFire = 55,
    /// <summary>
    /// The two fists come after all the variant blocks and have no Light, Heavy, Electric or Fire
    /// forms.
    /// </summary>
    FistHeavy = 56, 
    FistMedium = 57
}

public enum WeaponClass
{
    NotSet = 0,
    Melee = 1,
    Ranged = 2,
}

public enum WeaponClassDisplayName
{
    Standard = 0,
    Light = 1,
    Heavy = 2,
    Electric = 3,
    Fire = 4,
}

/// <summary>
/// Each member is its own bit, All at bit 0 through Undefined at bit 28, so members combine with |
/// and are tested with &amp;. All is a single bit like the others, not their union, so a mask
/// holding only All does not match a test for Combat.
/// </summary>
[Flags]
public enum MessageFilter
{
    None = 0,
    All = 1 << 0,

    Vicky = 1 << 1,
    Scott = 1 << 2,
    Adrian = 1 << 3,
    Yasantha = 1 << 4,
    Mem = 1 << 5,

    Input = 1 << 6,
    Combat = 1 << 7,
    Vpa = 1 << 8,
    Purchases = 1 << 9,
    Scene = 1 << 10,
    Unfiltered = 1 << 11,
    Game = 1 << 12,
    Xml = 1 << 13,
    Gui = 1 << 14,
    AI = 1 << 15,
    Player = 1 << 16,
    Analytics = 1 << 17,
    Auth = 1 << 18,
    Logic = 1 << 19,
    Network = 1 << 20,
    System = 1 << 21,
    GC = 1 << 22,
    Gfx = 1 << 23,
    Vincent = 1 << 24,
    GCPlayer = 1 << 25,
    JavaScript = 1 << 26,
    CalletorApi = 1 << 27,
    Undefined = 1 << 28
}

public enum MusicClips
{
    NotSet = 0,
    WinMusic = 1,
    LoseMusic = 2
}

public enum SequenceElementType
{
	NotSet = 0,
	Move = 1,
	Turn = 2,
	Attack = 3,
	Hack = 4,
    Sentry = 5,
	Slash = 6,
	FireRocket = 7,
	FireLaser = 8,
	StrongPunch = 9,
	LightPunch = 10,
	CemStart = 11,
	CemStop = 12,
    CemUpdate = 13
}

public enum BotSoundEffects
{
    Idle = 0,
    Hack = 1,
    Respawn = 2,
    Death = 3,
    Win = 4,
    Lose = 5,
    RunStart = 6,
    RunCycle = 7,
    RunStop = 8,
    WalkBackwards = 9,
    TurnLeft = 10,
    TurnRight = 11,
    SentryStart = 12,
    SentryStop = 13,
    HitByRocket = 14,
    HitByLaser = 15,
    HitByStrongPunch = 16,
    HitByLightPunch = 17,
    HitByXLeftBackRight = 18,
    FireRocket=19,
    FireLaser = 20,
    StrongPunch = 21,
    LightPunch = 22,
    Slash = 23,
    LaserAxeAttack = 24,
    LaserAxeImpact = 25,
	RailGunFire = 26,
    FlameThrowerAttack = 27,
    FlameThrowerImpact = 28,
    CombatRifleAttack = 29,
    CombatRifleImpact = 30,
    CircularSawAttack = 31,
    CircularSawImpact = 32,
    PounderAttack = 33,
    PounderImpact = 34,
    GatlingGunAttack = 35,
    GatlingGunImpact = 36,
    SideStep = 37,
    MediumRunStart = 38,
    MediumRunStop = 39,
    MediumRunCycle = 40,
    MediumWalkBackwards = 41,
    MediumSideStep = 42,
    StrikeAttack = 43,
    StrikeImpact = 44,
    hitByChaintanaSound = 45,
    MediumDeath = 46,
    MediumTurnLeft = 47,
    MediumTurnRight = 48,
    /// <summary>
    /// Implicitly 49, one past MediumTurnRight; since the members run from 0 to 48 without gaps, it
    /// equals the number of sound effects and fits as an array length.
    /// </summary>
    EnumCount,
}

public enum ScoreFormat
{
    Integer = 0,
    Float = 1,
    Time = 2
}

public enum CodingStyle
{
    NotSet = 0,
    FreeCoding = 1,
    AutoComplete = 2,
    AutoCompleteBoost = 3, //autocomplete with opponent moves pre-loaded
    CodeFinger = 4,
}

/// <summary>
/// Each step of one is a quarter turn in the same rotational sense (+Y, -X, -Y, +X), so (value + 1)
/// % 4 gives the next direction and (value + 2) % 4 the opposite one, e.g. XNegative 1 gives
/// XPositive 3.
/// </summary>
public enum FacingDir
{
    YPositive = 0,
    XNegative = 1,
    YNegative = 2,
    XPositive = 3
}

public enum Currency
{
    CodingCredits = 0,
    Bytes = 1,
    Free = 2,
    Iap = 3,
}

public enum PurchaseStatus
{
    NotSet = 0,
    Unavaliable = 1,
    Available = 2,
    NewlyPurchased = 3,
    Purchased = 4,
    Locked = 5
}

public enum TurnStage
{
    NotSet = 0,
    Initialisation = 1,
    Introduction = 2,
    OpponentPrep = 3,
    OpponentRespawn = 4,
    OpponentMoves = 5,
    PlayerPrep = 6,
    PlayerRespawn = 7,
    Tutorial = 8,
    CodeCustomisation = 9,
    PlayerMoves = 10,
    RewatchPlayerMoves = 11,
    SendingTurn = 12,
    ConfirmMoves = 13,
    Review = 14,
    ShowChallengeGoal = 15,
    PostChallengeSummary = 16,
    GameOver = 17,
    Disabled = 18
}

public enum TurnBasedMatchStatus
{
    NotSet = 0,
    Open = 1,
    InProgress = 2,
    Ended = 3,
    Requested = 4,
    Declined = 5
}

public enum TurnBasedMatchOutcome
{
    NotSet = 0,
    InProgress = 1,
    Resigned = 2,
    Won = 3,
    Lost = 4,
    TimedOut = 5
}

/// <summary>
/// Codes are not contiguous; casting an integer that is not listed still succeeds and yields an
/// unnamed value that matches none of these members.
/// </summary>
public enum WebError
{
    NotSet = 0,
    Unknown = 1,
    Http = 2,
    Deserialisation = 3,
    NoUserWithEmailPasswordPair = 10,
    UserAlreadyExists = 20,
    EmailAdressIsInvalid = 21,
    UsernameIsNotAcceptable = 22,
    PasswordNotMatch = 40,
    UsernameExists = 50,
    FriendIsBlocked = 92,
    IsAlreadyFriend = 93,
    NoUserWithThisName = 120,
    NoUserWithThisEmail = 130,
}

/// <summary>
/// None is 6 rather than 0, so a defaulted IapType field holds Infiltrator, not None.
/// </summary>
public enum IapType
{
    Infiltrator = 0,
    Sentinel = 1,
    Leviathan = 2,
    Enhanced = 3,
    Military = 4,
    DisableAds = 5,
    None = 6
}

public enum MatchCompletionState
{
    MatchNotCompleted = 0,
    MatchWon = 1,
    MatchLost = 2
}

public enum TurnBasedParticipantStatus
{
    NotSet = 0,
    Active = 1,
    Invited = 2,
    Done = 3,
    Declined = 4
}

public enum HakitsuStatus
{
    Unknown = 0,
    ChooseWalkers = 1,
    MatchMaking = 2,
    Invited = 3,
    Open = 4,
    Won = 5,
    Lost = 6
}

/// <summary>
/// NotSet is -1, so Slot1 is 0 and Slot2 to Slot4 are 1 to 3; a defaulted field therefore reads as
/// Slot1, and the slots line up with zero-based indices.
/// </summary>
public enum CodeWalkerSlot
{
    NotSet = -1,
    Slot1,
    Slot2,
    Slot3,
    Slot4
}

public enum LoginType
{
    NotSet,
    Calletor,
    Facebook,
    GameCenter
}

public enum TimeScope
{
    Today = 0,
    Month = 1,
    AllTime = 2
}

public enum SortOrder
{
    HighToLow = 0,
    LowToHigh = 1
}

public enum Team
{
    NotSet = 0,
    TeamA = 1,
    TeamB = 2
}

/// <summary>
/// Only HotBox is numbered; Dev and Live follow as 1 and 2, and a defaulted field reads HotBox.
/// </summary>
public enum ServerType
{
    HotBox = 0,
    Dev,
    Live
}
