/*
 * Holds one match: its id, status, whose turn it is, the setup in MatchConfig, and the live board,
 * bots and cores in MatchState. The static creators build a HackTheCore match from a menu setup,
 * either with only the first player or with both sides for pass and play. AddPlayer can fill in
 * the second side of a first-player match with its two bots and its core. The query methods read
 * the player list and the bot and core lists, and Clone makes a copy whose config and state are
 * separate objects.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MatchData
{
    /// <summary>
    /// Board size handed to MatchState by the creators: 8 along x and 10 along y.
    /// </summary>
    public const int BoardSizeX = 8;
    public const int BoardSizeY = 10;

    /// <summary>
    /// Latest format number, returned by GetLatestBuildNumber; MatchDataVersioning writes only data
    /// whose CurrentVersion equals it.
    /// </summary>
    private static int LatestVersionNumber = 3;
    /// <summary>
    /// New instances start at the latest format; the upgrade path sets it to 0 or 3 on data it
    /// loads.
    /// </summary>
    public int CurrentVersion = 3;

    public string MatchId { get; set; }
    public HakitsuStatus HakitsuMatchStatus { get; set; }
    public string CurrentPlayerId { get; set; }
    public int Turn { get; set; }
    public MatchConfig MatchConfig { get; set; }
    public MatchState MatchState { get; set; }

    public MatchData()
    {
    }

    public static int GetLatestBuildNumber()
    {
        return LatestVersionNumber;
    }

    /// <summary>
    /// Builds a one-player match at turn 0 with this player to move. The player gets the setup's
    /// two bot configs and coding style, the board gets the arena's blocked tiles, two bots and a
    /// TeamA core are placed at the first player's positions, and the hack cost and amount come
    /// from the mode.
    /// </summary>
    public static MatchData CreateMatchDataForFirstPlayer(NewGameMenu.MatchSetup matchSetup, string playerId)
    {
        MatchModeHackTheCore mode = (MatchModeHackTheCore)MatchModeManager.Get.GetMatchMode(MatchModes.HackTheCore);

        // Bot index 0 starts at the P1B2 position and bot index 1 at P1B1; both face YNegative,
        // and the later position and facing arguments repeat the start values.
        Vector2Serializable startingPos = mode.P1B2StartPosition;
        Vector2Serializable botStartingPos = mode.P1B1StartPosition;

        MatchData state = new MatchData();

        state.Turn = 0;
        state.MatchConfig = new MatchConfig(matchSetup);
        state.CurrentPlayerId = playerId;
        PlayerConfig player1 = new PlayerConfig(playerId, HakitsuManager.Get.GetBotConfig(matchSetup.Bot1Index), HakitsuManager.Get.GetBotConfig(matchSetup.Bot2Index), matchSetup.CodingStyle);
        state.MatchConfig.Player.Add(player1);
        state.MatchState = new MatchState(BoardSizeX, BoardSizeY, mode.GetBlockPositions(matchSetup.ArenaName));
        BotState botState = new BotState(player1.PlayerId, player1.Bots[0], "dojo bot0", startingPos, FacingDir.YNegative, mode.GetBotMaxHealth(player1.Bots[0]), startingPos, FacingDir.YNegative);
        state.MatchState.CurrentBots.Add(botState);
        BotState botState1 = new BotState(player1.PlayerId, player1.Bots[1], "dojo bot1", botStartingPos, FacingDir.YNegative, mode.GetBotMaxHealth(player1.Bots[1]), botStartingPos, FacingDir.YNegative);
        state.MatchState.CurrentBots.Add(botState1);
        
        PlayerCore core = new PlayerCore(playerId, mode.CoreMaxLives, mode.P1CorePosition, Team.TeamA);
        state.MatchState.CurrentCores.Add(core);
        state.MatchConfig.HackAPCost = mode.HackActionPoints;
        state.MatchConfig.HackAmount = mode.HackAmount;
        return state;
    }

    /// <summary>
    /// Builds a two-player match on one device. The opponent always gets bot configs 2 and 3, and
    /// both players use the coding style passed in, not the one in the setup. Player one's bots
    /// face YNegative with a TeamA core; the opponent's bots face YPositive with a TeamB core, all
    /// at the P2 positions.
    /// </summary>
    public static MatchData CreatePassAndPlayMatchData(NewGameMenu.MatchSetup matchSetup, string playerId, string tempOpponentId, CodingStyle codingStyle)
    {
        MatchModeHackTheCore mode = (MatchModeHackTheCore)MatchModeManager.Get.GetMatchMode(MatchModes.HackTheCore);

        Vector2Serializable startingPos = mode.P1B2StartPosition;
        Vector2Serializable botStartingPos = mode.P1B1StartPosition;
        Vector2Serializable startingPosP2 = mode.P2B1StartPosition;
        Vector2Serializable botStartingPosP2 = mode.P2B2StartPosition;

        MatchData state = new MatchData();

        state.Turn = 0;
        state.MatchConfig = new MatchConfig(matchSetup);
        state.CurrentPlayerId = playerId;
        PlayerConfig player = new PlayerConfig(playerId, HakitsuManager.Get.GetBotConfig(matchSetup.Bot1Index), HakitsuManager.Get.GetBotConfig(matchSetup.Bot2Index), codingStyle);
        PlayerConfig tempOpponent = new PlayerConfig(tempOpponentId, HakitsuManager.Get.GetBotConfig(2), HakitsuManager.Get.GetBotConfig(3), codingStyle);
        state.MatchConfig.Player.Add(player);
        state.MatchConfig.Player.Add(tempOpponent);
        state.MatchState = new MatchState(BoardSizeX, BoardSizeY, mode.GetBlockPositions(matchSetup.ArenaName));
        BotState botState = new BotState(player.PlayerId, player.Bots[0], "dojo bot0", startingPos, FacingDir.YNegative, mode.GetBotMaxHealth(player.Bots[0]), startingPos, FacingDir.YNegative);
        state.MatchState.CurrentBots.Add(botState);
        BotState botState1 = new BotState(player.PlayerId, player.Bots[1], "dojo bot1", botStartingPos, FacingDir.YNegative, mode.GetBotMaxHealth(player.Bots[1]), botStartingPos, FacingDir.YNegative);
        state.MatchState.CurrentBots.Add(botState1);
        BotState botState2 = new BotState(tempOpponent.PlayerId, tempOpponent.Bots[0], "dojo bot2", startingPosP2, FacingDir.YPositive, mode.GetBotMaxHealth(tempOpponent.Bots[0]), startingPosP2, FacingDir.YPositive);
        state.MatchState.CurrentBots.Add(botState2);
        BotState botState3 = new BotState(tempOpponent.PlayerId, tempOpponent.Bots[1], "dojo bot3", botStartingPosP2, FacingDir.YPositive, mode.GetBotMaxHealth(tempOpponent.Bots[1]), botStartingPosP2, FacingDir.YPositive);
        state.MatchState.CurrentBots.Add(botState3);

        PlayerCore core = new PlayerCore(playerId, mode.CoreMaxLives, mode.P1CorePosition, Team.TeamA);
        state.MatchState.CurrentCores.Add(core);
        PlayerCore core2 = new PlayerCore(tempOpponentId, mode.CoreMaxLives, mode.P2CorePosition, Team.TeamB);
        state.MatchState.CurrentCores.Add(core2);
        state.MatchConfig.HackAPCost = mode.HackActionPoints;
        state.MatchConfig.HackAmount = mode.HackAmount;
        return state;
    }

    /// <summary>
    /// Relies on GetLocalPlayerConfig finding the signed-in player; that method returns null when
    /// the id is not in the player list.
    /// </summary>
    public CodingStyle GetCodingStyleForLocalPlayer()
    {
        PlayerConfig config = GetLocalPlayerConfig();
        return config.CodingStyle;
    }

    public int GetNumPlayers()
    {
        return MatchConfig.Player.Count;
    }

    public bool HaveBothPlayers()
    {
        // True only for exactly two configs, as after CreatePassAndPlayMatchData or after
        // AddPlayer on a first-player match.
        return MatchConfig.Player.Count == 2;
    }

    /// <summary>
    /// Returns the other entry's id and expects at least one entry. With players [A, B], A gives B
    /// and B gives A; with only [A], A gives an empty string. Any id that is not the first entry,
    /// even one not in the list, gives the first entry's id.
    /// </summary>
    public string GetOtherPlayerId(string thisPlayerId)
    {
        if (MatchConfig.Player[0].PlayerId == thisPlayerId)
        {
            if (MatchConfig.Player.Count < 2)
            {
                return string.Empty;
            }
            else
            {
                return MatchConfig.Player[1].PlayerId;
            }
        }
        else
        {
            return MatchConfig.Player[0].PlayerId;
        }
    }

    /// <summary>
    /// MemberwiseClone copies the id, turn, status and current player; the config and the state are
    /// then replaced by their own Clone results, and MatchState.Clone deep-copies its board, bots
    /// and cores.
    /// </summary>
    public MatchData Clone()
    {
        MatchData clone = (MatchData)this.MemberwiseClone();

        clone.MatchConfig = this.MatchConfig.Clone();
        clone.MatchState = this.MatchState.Clone();

        return clone;
    }

    /// <summary>
    /// Adds a second side to the match. It gets a player config holding clones of the chosen bot
    /// configs, two bots facing YPositive at the P2 start positions, and a TeamB core at the P2
    /// core position. Hack cost and amount keep the values set by the creator.
    /// </summary>
    public void AddPlayer(NewGameMenu.MatchSetup matchSetup, string playerId)
    {
        MatchModeHackTheCore mode = (MatchModeHackTheCore)MatchModeManager.Get.GetMatchMode(MatchModes.HackTheCore);

        Vector2Serializable newBotStartingPos = mode.P2B1StartPosition;
        Vector2Serializable new2ndBotStartingPos = mode.P2B2StartPosition;
        PlayerConfig newPlayer = new PlayerConfig(playerId, HakitsuManager.Get.GetBotConfig(matchSetup.Bot1Index).Clone(), HakitsuManager.Get.GetBotConfig(matchSetup.Bot2Index).Clone(), matchSetup.CodingStyle);
        MatchConfig.Player.Add(newPlayer);
        BotState newBotState = new BotState(newPlayer.PlayerId, newPlayer.Bots[0], "dojo bot2", newBotStartingPos, FacingDir.YPositive, mode.GetBotMaxHealth(newPlayer.Bots[0]), newBotStartingPos, FacingDir.YPositive);
        MatchState.CurrentBots.Add(newBotState);
        BotState newBotState1 = new BotState(newPlayer.PlayerId, newPlayer.Bots[1], "dojo bot3", new2ndBotStartingPos, FacingDir.YPositive, mode.GetBotMaxHealth(newPlayer.Bots[1]), new2ndBotStartingPos, FacingDir.YPositive);
        MatchState.CurrentBots.Add(newBotState1);

        PlayerCore newCore = new PlayerCore(playerId, mode.CoreMaxLives, mode.P2CorePosition, Team.TeamB);
        MatchState.CurrentCores.Add(newCore);
    }

    /// <summary>
    /// Each of the three bot queries scans CurrentBots in order and returns a new list. The alive
    /// and dead filters split the same set, so for any player their two counts add up to this
    /// method's count.
    /// </summary>
    public List<BotState> GetBotsForPlayer(string playerId)
    {
        List<BotState> bots = new List<BotState>();
        foreach (BotState bot in MatchState.CurrentBots)
        {
            if (bot.Player == playerId)
            {
                bots.Add(bot);
            }
        }
        return bots;
    }

    public List<BotState> GetAliveBotsForPlayer(string playerId)
    {
        List<BotState> bots = new List<BotState>();
        foreach (BotState bot in MatchState.CurrentBots)
        {
            if (bot.Player == playerId && bot.Alive)
            {
                bots.Add(bot);
            }
        }
        return bots;
    }

    public List<BotState> GetDeadBotsForPlayer(string playerId)
    {
        List<BotState> bots = new List<BotState>();
        foreach (BotState bot in MatchState.CurrentBots)
        {
            if (bot.Player == playerId && !bot.Alive)
            {
                bots.Add(bot);
            }
        }
        return bots;
    }

    /// <summary>
    /// Team is read from the player's core; a player with no core is reported as TeamB.
    /// </summary>
    public Team GetTeamForPlayer(string playerId)
    {
        PlayerCore core = this.FindCoreByPlayerId(playerId);

        if (core == null)
        {
            return Team.TeamB;
        }

        return core.Team;
    }

    /// <summary>
    /// Matches on the id held by AuthenticationManager, so the result depends on who is signed in
    /// on this device; returns null when no config has that id.
    /// </summary>
    public PlayerConfig GetLocalPlayerConfig()
    {
        foreach (PlayerConfig playerConfig in MatchConfig.Player)
        {
            if (playerConfig.PlayerId == AuthenticationManager.Get.PlayerId)
            {
                return playerConfig;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first core whose Player matches the id, or null.
    /// </summary>
    private PlayerCore FindCoreByPlayerId(string playerId)
    {
        foreach (PlayerCore core in this.MatchState.CurrentCores)
        {
            if (core.Player == playerId)
            {
                return core;
            }
        }

        return null;
    }
}
