/*
 * Base for one step of an animated sequence, with a type, a tag and an abstract Update that
 * returns bool. CheckDestination is the shared move check: a tile is blocked when it is off the
 * board, not 0, holds a living bot, or holds any core.
 */
using UnityEngine;

public abstract class SequenceElement
{

    public const string ANIM_NAME_SENTRY_START_RANGE = "sentryStartMelee";
    public const string ANIM_NAME_SENTRY_IDLE_RANGE = "sentryIdleMelee";
    public const string ANIM_NAME_SENTRY_START_MELEE = "sentryStartMelee";
    public const string ANIM_NAME_SENTRY_IDLE_MELEE = "sentryIdleMelee";
    public const string ANIM_NAME_IDLE = "idle";

    public SequenceElementType type;
    public string tag;

    public abstract bool Update();

    /// <summary>
    /// Dead bots do not block, but cores block whatever their health; the checks run in the order
    /// board, tile, bots, cores and stop at the first block.
    /// </summary>
    public MoveCheckResult CheckDestination(Vector2 checkPosition)
    {
        if (!MatchState.ValidTileCoords((int)checkPosition.x, (int)checkPosition.y))
        {
            return MoveCheckResult.Blocked;
        }
        else if (DojoManager.Get.CurrentMatchState.GetTileState((int)checkPosition.x, (int)checkPosition.y) != 0)
        {
            return MoveCheckResult.Blocked;
        }

        foreach (BotState bs in DojoManager.Get.GetCurrentBots())
        {
            if (bs.Alive == false)
            {
                continue;
            }

            if (bs.GridPosition.ToUnityVector2() == checkPosition)
            {
                return MoveCheckResult.Blocked;
            }
        }

        foreach (PlayerCore playCore in DojoManager.Get.GetCurrentCores())
        {
            if (playCore.GridPosition.ToUnityVector2() == checkPosition)
            {
                return MoveCheckResult.Blocked;
            }
        }

        return MoveCheckResult.Valid;
    }
}
