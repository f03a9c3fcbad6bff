using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player prep turn stage.
/// </summary>
public class TurnStagePlayerPrep : TurnStageBase
{
    /// <summary>
    /// Constructor.
    /// </summary>
    public TurnStagePlayerPrep()
    {
        // Check if the player has lost or won...
        CheckWonLost();

        // Stop any sentry sequences
        List<SequenceElement> sequenceElementList = new List<SequenceElement>();
        foreach(BotState bot in DojoManager.Get.aMatchDataDoNotUse.GetBotsForPlayer(DojoManager.Get.aMatchDataDoNotUse.CurrentPlayerId))
        {
            if(bot.Alive && bot.SentryCoveredGridPositions.Count > 0)
            {
                // Clear sentry
                bot.ClearSentryMode();

                // Setup play stop element
                SentryStopSequenceElement sentryStopSeq = new SentryStopSequenceElement(bot);
                sequenceElementList.Add(sentryStopSeq);
            }
        }

        // Setup the dojo sequencer
        mDojoSequencer = new DojoSequencer(sequenceElementList);
    }

    /// <summary>
    /// Checks if the player lost or won.
    /// </summary>
    private bool CheckWonLost()
    {
        List<PlayerCore> coreList = DojoManager.Get.GetCurrentCores();

        // Lost if my core was destroyed
        bool localCoreDead = MatchMode.RequiresLocalCore(DojoManager.Get.aMatchDataDoNotUse.MatchConfig.MatchMode);

        foreach(PlayerCore core in coreList)
        {
            if(core.CurrentHealth > 0 && core.Player == DojoManager.Get.aMatchDataDoNotUse.CurrentPlayerId)
            {
                localCoreDead = false;
                break;
            }
        }

        if(localCoreDead)
        {
            DojoManager.Get.Lost = true;
            return true;
        }


        // Won if enemy has resigned
        if(MatchManager.Get.HasOpponentResigned())
        {
            DojoManager.Get.OpponentResigned = true;
            DojoManager.Get.Won = true;
            return true;
        }


        // If we made it here, continue with the match...
        return false;
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    override public bool Update()
    {
        if(mDojoSequencer != null)
        {
            if(mDojoSequencer.Update())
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
