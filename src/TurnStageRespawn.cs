/*
 * Builds and plays respawn animations for one side's bots that are due, advancing respawn counters
 * along the way. myBots decides the handling: for the local side, RespawnBot is called and action
 * points are gained; for the other side, counters are only ticked down or reset.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turn stage preparation.
/// </summary>
public class TurnStageRespawn : TurnStageBase
{
    /// <summary>
    /// Constructor.
    /// </summary>
    public TurnStageRespawn(List<BotState> botList, bool myBots)
    {
        List<SequenceElement> sequenceElementList = new List<SequenceElement>();
        
        foreach(BotState bot in botList)
        {
            // A living bot also enters this branch when its counter is below zero, and such a
            // counter also passes the respawn test below.
            if(!bot.Alive || bot.RespawnCounter < 0)
            {
                // If respawn counter is zero respawn.
                if(bot.RespawnCounter <= 0)
                {
                    if(myBots)
                    {
                        bot.RespawnBot();

                        // Increment power for bot respawn
                        uint powerIncrement = 0;

                            // Heavy and Medium bots add their configured amount; any other type
                            // adds 0.
                            if(bot.BotType == BotType.Heavy)
                            {
                                powerIncrement = PlayerConfig.sHeavyApContributtion;
                            }
                            else if(bot.BotType == BotType.Medium)
                            {
                                powerIncrement = PlayerConfig.sMediumApContribution;
                            }
                            else
                            {
                            }
                        
                        DojoManager.Get.RespawnActionPoints += powerIncrement;

                        bot.RespawnCounter--;
                    }
                    else
                    {
                        // The other side's bots are reset to 0 here rather than respawned.
                        bot.RespawnCounter = 0;
                    }
                    
                    RespawnSequenceElement respawnSeq = new RespawnSequenceElement(bot);
                    sequenceElementList.Add(respawnSeq);
                }
                else
                {
                	// Dead bots still counting down lose one per pass only on the other side. For
                	// example, a counter of 2 reaches 0 after two passes and respawns on the
                	// third.
                	if(!myBots)
                	{
                		bot.RespawnCounter--;
                	}
                }
            }
        }
        mDojoSequencer = new DojoSequencer(sequenceElementList);
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    override public bool Update()
    {
        if (mDojoSequencer != null)
        {
            if (mDojoSequencer.Update())
            {
                mDojoSequencer = null;
            }

            return false;
        }
        return true;
    }


    /// <summary>
    /// Ends the stage.
    /// </summary>
    override public void EndStage()
    {}
}
