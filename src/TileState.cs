/// <summary>
/// Values of a board tile as MatchState.GetTileState returns them (an int): 0 is free and 1 holds
/// a block. Constants rather than an enum, because callers compare the int straight with them.
/// </summary>
public static class TileState
{
    public const int EMPTY = 0;
    public const int Empty = 0;
    public const int BLOCK = 1;
}
