// Stand-in for the Game Center plug-in types: GameCenterPlayer, GKTurnBasedMatch, GKTurnBasedParticipant and GameCenterAchievementMetadata.
using System;
using System.Collections.Generic;

public class GameCenterPlayer
{
    public string playerId;
    public string alias;

    /// <summary>
    /// Takes playerId and alias from the dictionary's "playerId" and "alias" entries, where present.
    /// </summary>
    public GameCenterPlayer(Dictionary<string, object> dict)
    {
        object value;
        if (dict.TryGetValue("playerId", out value))
            playerId = value as string;
        if (dict.TryGetValue("alias", out value))
            alias = value as string;
    }

    /// <summary>
    /// The player signed in on this machine, from the settings GAMECENTER_PLAYER_ID and
    /// GAMECENTER_ALIAS; null when either is not set.
    /// </summary>
    public static GameCenterPlayer LocalPlayer()
    {
        string id = Environment.GetEnvironmentVariable("GAMECENTER_PLAYER_ID");
        string alias = Environment.GetEnvironmentVariable("GAMECENTER_ALIAS");
        if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(alias))
            return null;

        var dict = new Dictionary<string, object>();
        dict["playerId"] = id;
        dict["alias"] = alias;
        return new GameCenterPlayer(dict);
    }
}

public class GKTurnBasedParticipant
{
    public string playerId;
}

public class GKTurnBasedMatch
{
    public List<GKTurnBasedParticipant> participants = new List<GKTurnBasedParticipant>();
}

public class GameCenterAchievementMetadata
{
}
