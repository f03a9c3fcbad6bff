/*
 * Stores the board as a list of BoardRow objects, one per x coordinate, each holding one int per y
 * coordinate, so a tile is read as Rows[x].Tiles[y]. Clone copies every row, so the copy can be
 * changed on its own.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BoardState
{
    public int Width { get; set; }
    public int Height { get; set; }

    private List<BoardRow> mRow = new List<BoardRow>();

    public BoardState()
    {
    }

    public BoardState(int x, int y)
    {
        Width = x;
        Height = y;
        // Builds Width rows of Height zeros; for an 8 by 10 board that is 8 rows of 10 tiles, all
        // open.
        for (int i = 0; i < Width; i++)
        {
            BoardRow row = new BoardRow();
            for (int j = 0; j < Height; j++)
            {
                row.Tiles.Add(0);
            }

            Rows.Add(row);
        }
    }

    public List<BoardRow> Rows
    {
        get
        {
            return mRow;
        }
        set
        {
            mRow = value;
        }
    }

    public BoardState Clone()
    {
        BoardState clone = (BoardState)this.MemberwiseClone();

        List<BoardRow> rows = new List<BoardRow>();
        foreach (BoardRow row in mRow)
        {
            BoardRow newRow = row.Clone();
            rows.Add(newRow);
        }

        clone.Rows = rows;

        return clone;
    }
}
