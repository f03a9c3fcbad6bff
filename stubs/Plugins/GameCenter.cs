// Stand-in for the Game Center plug-in types: GameCenterPlayer, GKTurnBasedMatch, GKTurnBasedParticipant and GameCenterAchievementMetadata.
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
