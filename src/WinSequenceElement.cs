/*
 * Reuses the lose sequence, passing the losing bots first and the winning bots second.
 */
using System.Collections.Generic;
using UnityEngine;


public class WinSequenceElement : LoseSequenceElement
{
    public WinSequenceElement(List<BotState> winningBots, List<BotState> losingBots) : base(losingBots, winningBots)
    {
    }
}
