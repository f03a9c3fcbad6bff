/*
 * Detects opposing bots around a bot on the grid. Four sensors, indexed by FacingDir, each hold a
 * range, all set to 1 at construction. A sensor direction is relative to the bot and becomes a
 * board direction by adding the two FacingDir values modulo 4. The melee check looks at one
 * adjacent tile, and the range check walks outward until something stops it. Bots of DojoManager's
 * current player are skipped, so only the other side's bots trigger.
 */
using UnityEngine;
using System;

public class SensorBase
{
    /// 0 - Off
    /// 1+ - Range
    private int[] sensors;

    private SensorBase()
    {
        sensors = new int[4];

        for (int i = 0; i < 4; i++)
        {
            sensors[i] = 1;
        }
    }

    /// <summary>
    /// Looks only at the adjacent tile in the turned direction, so a range above 1 does not widen
    /// it; bots there count whether they are alive or not.
    /// </summary>
    private bool IsMeleeTriggered(Vector2 pos, FacingDir botDir, FacingDir sensorDir)
    {
        if (sensors[(int)sensorDir] < 1)
        {
            return false;
        }

        // With a botDir value of 1 and a sensorDir value of 3, the sum 4 wraps to 0, the FacingDir
        // member with value 0.
        int dir = ((int)botDir + (int)sensorDir) % 4;
        FacingDir facing = (FacingDir)dir;

        switch (facing)
        {
            case FacingDir.XPositive:
            pos.x += 1;
            break;
            case FacingDir.XNegative:
            pos.x -= 1;
            break;
            case FacingDir.YNegative:
            pos.y -= 1;
            break;
            case FacingDir.YPositive:
            pos.y += 1;
            break;
        }

        foreach (BotState bs in DojoManager.Get.GetCurrentBots())
        {
            if (bs.Player == DojoManager.Get.CurrentPlayerId)
            {
                //Self
                continue;
            }

            else if (bs.GridPosition.ToUnityVector2() == pos)
            {
                return true;
            }
        }

        return false;
    }

    private bool IsRangeTriggered(Vector2 pos, FacingDir botDir, FacingDir sensorDir)
    {
        if (sensors[(int)sensorDir] < 1)
        {
            return false;
        }

        int dir = ((int)botDir + (int)sensorDir) % 4;
        FacingDir facing = (FacingDir)dir;

        // Steps one tile at a time up to the sensor's range, and leaving the board or meeting a
        // non-zero tile ends the scan. With range 3 and a block on the second tile, only the first
        // tile is checked for bots.
        for (int i = 0; i < sensors[(int)sensorDir]; i++)
        {
            switch (facing)
            {
                case FacingDir.XPositive:
                pos.x += 1;
                break;
                case FacingDir.XNegative:
                pos.x -= 1;
                break;
                case FacingDir.YNegative:
                pos.y -= 1;
                break;
                case FacingDir.YPositive:
                pos.y += 1;
                break;
            }

            if (!MatchState.ValidTileCoords((int)pos.x, (int)pos.y))
            {
                break;
            }
            if (DojoManager.Get.CurrentMatchState.GetTileState((int)pos.x, (int)pos.y) != 0)
            {
                break;
            }

            foreach (BotState bs in DojoManager.Get.GetCurrentBots())
            {
                if (bs.Player == DojoManager.Get.CurrentPlayerId)
                {
                    //Self
                    continue;
                }

                else if (bs.GridPosition.ToUnityVector2() == pos)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
