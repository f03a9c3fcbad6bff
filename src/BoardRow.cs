/*
 * Holds one line of board tile values as a list of ints, and can make a copy whose list is
 * separate from this one.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BoardRow
{
    private List<int> mTiles = new List<int>();

    public BoardRow()
    {
    }

    public List<int> Tiles
    {
        get
        {
            return mTiles;
        }
        set
        {
            mTiles = value;
        }
    }

    public BoardRow Clone()
    {
        BoardRow clone = (BoardRow)this.MemberwiseClone();

        // A fresh list means edits to the clone's tiles never reach this row's tiles.
        List<int> tiles = new List<int>();
        foreach (int tile in mTiles)
        {
            tiles.Add(tile);
        }

        clone.Tiles = tiles;

        return clone;
    }
}
