/*
 * Holds the changing part of a match: the tile grid, the bots and the player cores. The
 * constructor builds an empty board and sets each given block position to tile value 1. Callers
 * treat 0 as open and any other value as blocked, and coordinates outside the board read as 1, so
 * the edges act like walls. Clone deep-copies all three parts.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MatchState
{
    public BoardState Board { get; set; }

    private List<BotState> mBots = new List<BotState>();
    private List<PlayerCore> mCores = new List<PlayerCore>();

    public MatchState()
    {
    }

    /// <summary>
    /// Block positions are truncated to ints; a position of (2.0, 5.0) sets Rows[2].Tiles[5] to 1.
    /// </summary>
    public MatchState(int boardX, int boardY, List<Vector2Serializable> blockPositions)
    {
        InitialiseBoard(boardX, boardY);
        foreach (Vector2Serializable blockPos in blockPositions)
        {
            SetTileState((int)blockPos.x, (int)blockPos.y, 1);
        }
    }

    public List<BotState> CurrentBots
    {
        get
        {
            return mBots;
        }
        set
        {
            mBots = value;
        }
    }

    public List<PlayerCore> CurrentCores
    {
        get
        {
            return mCores;
        }
        set
        {
            mCores = value;
        }
    }

    private void InitialiseBoard(int x, int y)
    {
        Board = new BoardState(x, y);
    }

    /// <summary>
    /// Bounds come from DojoManager's static board size, not from this board's Width and Height; a
    /// call with x = -1 returns 1 without reading the list.
    /// </summary>
    public int GetTileState(int x, int y)
    {
        if (x < 0 || x >= DojoManager.sBoardWidth)
        {
            return 1;
        }
        if (y < 0 || y >= DojoManager.sBoardHeight)
        {
            return 1;
        }

        return Board.Rows[x].Tiles[y];
    }

    public void SetTileState(int x, int y, int state)
    {
        ValidateTileCoords(x, y);
        Board.Rows[x].Tiles[y] = state;
    }

    /// <summary>
    /// Every bot and core is replaced by its own Clone result, so moving or damaging them in the
    /// copy leaves this state's objects as they were.
    /// </summary>
    public MatchState Clone()
    {
        MatchState clone = (MatchState)this.MemberwiseClone();

        clone.Board = this.Board.Clone();

        List<BotState> bots = new List<BotState>();
        foreach (BotState bot in mBots)
        {
            BotState newBot = bot.Clone();
            bots.Add(newBot);
        }
        clone.CurrentBots = bots;

        List<PlayerCore> cores = new List<PlayerCore>();
        foreach (PlayerCore core in mCores)
        {
            PlayerCore newCore = core.Clone();
            cores.Add(newCore);
        }
        clone.CurrentCores = cores;

        return clone;
    }

    public static void ValidateTileCoords(int x, int y)
    {

    }

    /// <summary>
    /// Uses the same bounds as GetTileState; movement and sensor scans call it before reading a
    /// tile.
    /// </summary>
    public static bool ValidTileCoords(int x, int y)
    {
        if (x < 0)
        {
            return false;
        }
        else if (y < 0)
        {
            return false;
        }
        else if (x >= DojoManager.sBoardWidth)
        {
            return false;
        }
        else if (y >= DojoManager.sBoardHeight)
        {
            return false;
        }
        return true;
    }
}
