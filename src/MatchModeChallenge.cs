/// <summary>
/// Settings of one challenge, read from XML. A start or core position with a negative coordinate
/// means that piece is not in the challenge.
/// </summary>
public class MatchModeChallenge : MatchMode
{
    public MatchModeChallenge()
    {
    }

    public MatchModes MatchModeType { get; set; }
    public string ArenaName { get; set; }
    public string Collection { get; set; }

    /// <summary>
    /// The challenge's file and text-key stem, e.g. "ChallengeConfig_combat_07".
    /// </summary>
    public static string MakeFileName(string collection, int number)
    {
        return ChallengeConfig.MakeFileName(collection, number);
    }
}
