using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Settings of the versus mode, read from Resources/hackTheCoreMatchMode. The four board layouts are
/// not in that file: MatchModeManager sets them after loading it.
/// </summary>
public class MatchModeHackTheCore : MatchMode
{
    public MatchModeHackTheCore()
    {
    }

    #region Board layouts

    /// <summary>
    /// Layout1 to Layout4 belong to the arenas in ArenaTypeEnum order: town, rig, rock, foundry.
    /// </summary>
    [XmlIgnore]
    public BoardLayout Layout1 { get; set; }
    [XmlIgnore]
    public BoardLayout Layout2 { get; set; }
    [XmlIgnore]
    public BoardLayout Layout3 { get; set; }
    [XmlIgnore]
    public BoardLayout Layout4 { get; set; }

    #endregion

    #region Rules

    public int CoreMaxLives { get; set; }
    public int HackActionPoints { get; set; }
    public int HackAmount { get; set; }
    public int HeavyBotMaxHealth { get; set; }
    public int MediumBotMaxHealth { get; set; }

    #endregion

    /// <summary>
    /// The blocked tiles of the arena's layout; an arena name not in ArenaTypeEnum has none.
    /// </summary>
    public List<Vector2Serializable> GetBlockPositions(string arena)
    {
        BoardLayout layout = null;
        switch (arena)
        {
            case "town_arena":
                layout = Layout1;
                break;
            case "rig_arena":
                layout = Layout2;
                break;
            case "rock_arena":
                layout = Layout3;
                break;
            case "Foundry_arena":
                layout = Layout4;
                break;
        }

        if (layout == null || layout.BlockPositions == null)
        {
            return new List<Vector2Serializable>();
        }
        return layout.BlockPositions;
    }

    /// <summary>
    /// By chassis: the heavy rig gets HeavyBotMaxHealth, any other MediumBotMaxHealth.
    /// </summary>
    public int GetBotMaxHealth(BotConfig botConfig)
    {
        if (botConfig.TheBotLoadOutConfigs != null && botConfig.TheBotLoadOutConfigs.BotRigType == BotType.Heavy)
        {
            return HeavyBotMaxHealth;
        }
        return MediumBotMaxHealth;
    }
}
