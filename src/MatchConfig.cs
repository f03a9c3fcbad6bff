/*
 * Serializable match settings: mode, arena, challenge config, hack cost and amount, and the list
 * of player configs. Clone returns a copy whose player list holds a clone of each player. The
 * other reference fields, such as ChallengeConfig, are still shared because the copy starts as a
 * MemberwiseClone. GetOpponentId finds the other player in a two-player match.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class MatchConfig
{
    /// <summary>
    /// Initialised at declaration, so every constructor starts with an empty list.
    /// </summary>
    private List<PlayerConfig> mPlayerConfigs = new List<PlayerConfig>();

    public MatchConfig()
    {
    }

    public MatchConfig(MatchModes matchMode, string arenaName)
    {
        MatchMode = matchMode;
        ArenaName = arenaName;
    }

    public MatchConfig(NewGameMenu.MatchSetup matchSetup)
    {
        MatchMode = matchSetup.MatchMode;
        ArenaName = matchSetup.ArenaName;
    }

    public ChallengeConfig ChallengeConfig
    {
        get;
        set;
    }

    public int HackAPCost
    {
        get;
        set;
    }

    public int HackAmount
    {
        get;
        set;
    }

    public MatchModes MatchMode
    {
        get;
        set;
    }
    
    public string ArenaName
    {
        get;
        set;
    }

    public List<PlayerConfig> Player    
    {
        get { return mPlayerConfigs; }
        // The setter replaces the list reference, and Clone relies on it to install the copied
        // list.
        set { mPlayerConfigs = value; }
    }
  
    public MatchConfig Clone()
    {
        MatchConfig xConfigClone = (MatchConfig) this.MemberwiseClone();

        List<PlayerConfig> xClonedList = new List<PlayerConfig>();
        foreach (PlayerConfig player in mPlayerConfigs)
        {
            PlayerConfig xClonedPlayer = player.Clone();
            xClonedList.Add(xClonedPlayer);
        }

        xConfigClone.Player = xClonedList;

        return xConfigClone;
    }

    public string GetOpponentId(string ourId)
    {
        // Any other count, including zero or three players, gives "ghost".
        if (Player.Count != 2 )
        {
            // no opponent
            return "ghost";
        }
        // An id matching neither player also returns Player[0]'s id.
        return (Player[0].PlayerId == ourId) ? Player[1].PlayerId : Player[0].PlayerId;
    }
}
