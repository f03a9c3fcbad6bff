/*
 * Describes one player in a match: id, coding style, camera name, and a list of bot configs that
 * the constructor fills with two entries in order. Clone copies the bot configs, and
 * GetAvailableActionPoints totals a contribution per bot and caches the sum.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerConfig
{
    public string PlayerId { get; set; }

    public CodingStyle CodingStyle { get; set; }

    public string CurrentBattleCamera;

    private List<BotConfig> mBotConfigs = new List<BotConfig>();

    public PlayerConfig()
    {
    }

    public PlayerConfig(string playerId, BotConfig botConfig1, BotConfig botConfig2, CodingStyle codingStyle)
    {
        PlayerId = playerId;
        CodingStyle = codingStyle;
        Bots.Add(botConfig1);
        Bots.Add(botConfig2);
    }

    public List<BotConfig> Bots
    {
        get
        {
            return mBotConfigs;
        }
        set
        {
            mBotConfigs = value;
        }
    }

    public PlayerConfig Clone()
    {
        // MemberwiseClone also carries over the cached action point total.
        PlayerConfig clone = (PlayerConfig)this.MemberwiseClone();

        List<BotConfig> bots = new List<BotConfig>();
        foreach (BotConfig bot in mBotConfigs)
        {
            BotConfig newBot = bot.Clone();
            bots.Add(newBot);
        }

        clone.Bots = bots;

        return clone;
    }

    /// <summary>
    /// Action points each bot adds by rig type; a Heavy and a Medium bot together give 60 + 70 =
    /// 130.
    /// </summary>
    public static uint sHeavyApContributtion = 60;
    public static uint sMediumApContribution = 70;
    
    
    private uint mAvalaibleActionPoints;
    
    public uint GetAvailableActionPoints()
    {
        // Zero marks the total as not yet worked out, so it is summed once and then reused. Bots
        // of any other rig type add nothing, and a total that stays 0 is summed again on every
        // call. The contribution values in force at the first summing are the ones kept.
        if (mAvalaibleActionPoints == 0)
        {
            foreach (BotConfig bc in mBotConfigs)
            {
                switch(bc.TheBotLoadOutConfigs.BotRigType)
                {
                    case BotType.Heavy:
                    {
                        mAvalaibleActionPoints += sHeavyApContributtion;
                        break;
                    }
                    case BotType.Medium:
                    {
                        mAvalaibleActionPoints += sMediumApContribution;
                        break;
                    }
                }
            }
        }

        return mAvalaibleActionPoints;
    }
}
