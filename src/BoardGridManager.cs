using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tile highlights for an 8 by 10 board with a border of one tile on every side.
/// </summary>
public class BoardGridManager : CalletorBehaviour
{
    #region public members
    /// <summary>
    /// The prefab for grid tile to instantiate
    /// </summary>
    public BoardGridTile OriginalTile;
    #endregion

    #region private members
    /// <summary>
    /// 2d array of BoardGridTiles to facilitate coordintes based visuals
    /// </summary>
    private BoardGridTile[][] mGrid;
    /// <summary>
    /// The calculated size of each tile based on the OriginalTile object
    /// </summary>
    private float mGridSize;
    /// <summary>
    /// specific board sizes instead of dynamically allocating it. If we find the time to extend this out for the orignal or future sandbox arenas we can organise that later
    /// </summary>
    private int mXMax;    // width
    /// <summary>
    /// specific board sizes instead of dynamically allocating it. If we find the time to extend this out for the orignal or future sandbox arenas we can organise that later
    /// </summary>
    private int mYMax;    // height
    #endregion

    #region public properties
    private static BoardGridManager mInstance = null;
    /// <summary>
    /// Singleton Control
    /// </summary>
    public static BoardGridManager Get
    {
        get { return mInstance; }
    }
    #endregion

    #region monobehaviour
    protected override void Awake()
    {
        mInstance = this;
        base.Awake();
    }

    // Use this for initialization
    void Start()
    {
        SetupGrid();
        Clear();
    }
    #endregion

    #region private functions
    /// <summary>
    /// Grabs the BoardGridTile of the passed in coords
    /// </summary>
    /// <param name="x">the x coord of the grid to get</param>
    /// <param name="y">the y coord of the grid to get</param>
    /// <returns>the grid at the coordinates</returns>
    BoardGridTile Grid(int x, int y)
    {
        // Allowed coordinates run from -1 to the maximum, covering the border; anything else
        // returns null, which callers such as DrawTile do not check.
        if (x < -1 || y < -1 || x >= mXMax + 1 || y >= mYMax + 1)
        {
            return null;
        }

        // Moving the indices by one maps board -1 to array index 0, the border.
        x++;
        y++;
        return mGrid[y][x];
    }
    /// <summary>
    /// creates the grid based off of the size of the OriginalTile and padded by 1 unit in either direction
    /// </summary>
    void SetupGrid()
    {
        // The template must be active while it is copied so the clones start active; afterwards it
        // is hidden again.
        OriginalTile.gameObject.SetActive(true);

        mGridSize = OriginalTile.transform.localScale.x;

        mXMax = 8;
        mYMax = 10;

        mGrid = new BoardGridTile[mYMax + 2][];
        for (int y = 0; y < mYMax + 2; y++)
        {
            mGrid[y] = new BoardGridTile[mXMax + 2];
            for (int x = 0; x < mXMax + 2; x++)
            {
                GameObject gObj = GameObject.Instantiate(OriginalTile.gameObject) as GameObject;
                mGrid[y][x] = gObj.GetComponent<BoardGridTile>();
                gObj.transform.parent = this.transform;
            }
        }

        float lX;
        // Tiles are centred on the origin; for example, 12 rows of size s start at -6s + s/2.
        float lY = -((mYMax + 2) * mGridSize) / 2;
        lY += mGridSize / 2;
        for (int y = 0; y < mYMax + 2; y++)
        {
            lX = -((mXMax + 2) * mGridSize) / 2;
            lX += mGridSize / 2;
            for (int x = 0; x < mXMax + 2; x++)
            {
                // All tiles keep the template's height.
                mGrid[y][x].transform.position = new Vector3(lX, OriginalTile.transform.position.y, lY);
                lX += mGridSize;
            }
            lY += mGridSize;
        }

        OriginalTile.gameObject.SetActive(false);
    }
    #endregion

    #region grid commands

    /// <summary>
    /// turns all visiblity off, preping to be reused
    /// </summary>
    public void Clear()
    {
        for (int y = 0; y < mYMax + 2; y++)
        {
            for (int x = 0; x < mXMax + 2; x++)
            {
                mGrid[y][x].Visible = false;
            }
        }
    }

    /// <summary>
    /// draws a line between the two points of the same color, following a game UI path style
    /// </summary>
    /// <param name="xStart">the x component of line start</param>
    /// <param name="yStart">the y component of line start</param>
    /// <param name="xEnd">the x component of line end</param>
    /// <param name="yEnd">the y component of line end</param>
    /// <param name="col">the color of the line</param>
    public void DrawLine(int xStart, int yStart, int xEnd, int yEnd, BoardGridTile.TileColor col)
    {
        // Lines run along one axis only: if X changes, Y is held at yStart, so any Y difference is
        // ignored.
        int xOffSet = xEnd - xStart;
        int yOffSet = yEnd - yStart;

        int xLoop = xStart;
        int yLoop = yStart;
        int l = 0;
        // Each tile's pulse is delayed by its place along the line, so the pulse travels along it.
        if (xOffSet != 0)
        {
            int dir;
            if (xOffSet > 0)
                dir = 1;
            else
                dir = -1;
            while (true)
            {
                DrawTile(xLoop, yLoop, col, l, true);
                if (xLoop == xEnd)
                    break;
                l++;
                xLoop += dir;
            }
        }
        else
        {
            int dir;
            // When the start and end are the same, a single tile is drawn and the loop stops.
            if (yOffSet > 0)
                dir = 1;
            else
                dir = -1;
            while (true)
            {
                DrawTile(xLoop, yLoop, col, l, true);
                if (yLoop == yEnd)
                    break;
                l++;
                yLoop += dir;
            }
        }
    }

    /// <summary>
    /// places a grid tile visual
    /// </summary>
    /// <param name="x">the x component of placement</param>
    /// <param name="y">the y component of placement</param>
    /// <param name="col">the color of the tile</param>
    /// <param name="offset">the offset of the pluse animation for the tile, this reduces the number of the GO's needed to make "simple visual placement"</param>
    /// <param name="pulse">does this tile pulse</param>
    public void DrawTile(int x, int y, BoardGridTile.TileColor col, int offset, bool pulse)
    {
        // Grid returns null outside the padded board, so coordinates out of range throw here.
        Grid(x, y).Visible = true;
        Grid(x, y).SetColour(col);
        Grid(x, y).SetAlphaOffset(offset);
        Grid(x, y).Pulse = pulse;
    }

    /// <summary>
    /// draws in a list of vector2 positions, this is helpful to passthe UI playback system
    /// </summary>
    /// <param name="theList">the desired placement list</param>
    /// <param name="col">the color of the tile placed</param>
    /// <param name="pulse">does the tile pulse</param>
    public void DrawList(List<Vector2> theList, BoardGridTile.TileColor col, bool pulse)
    {
        for (int i = 0; i < theList.Count; i++)
        {
            // Floats are truncated to ints, and the list index sets the pulse delay.
            DrawTile((int)theList[i].x, (int)theList[i].y, col, i, pulse);
        }
    }

    /// <summary>
    /// Same as DrawTile(), but without pulsing
    /// </summary>
    /// <param name="x">the x component of placement</param>
    /// <param name="y">the y component of placement</param>
    /// <param name="col">the color of the tile</param>
    public void DrawPathTile(int x, int y, BoardGridTile.TileColor col)
    {
        Grid(x, y).Visible = true;
        // Path tiles use a fixed alpha of 0.3 and do not pulse.
        Grid(x, y).SetPathColour(col, 0.3f);
        Grid(x, y).Pulse = false;
    }

    /// <summary>
    /// the same as DrawList(), but without pulsing
    /// </summary>
    /// <param name="path">the tiles to draw with their colours</param>
    public void DrawPath(List<KeyValuePair<Vector2, BoardGridTile.TileColor>> path)
    {
        for (int i = 0; i < path.Count; i++)
        {
            DrawPathTile((int)path[i].Key.x, (int)path[i].Key.y, path[i].Value);
        }
    }

    #endregion
}
