/*
 * Unit tests for data helpers: board construction and cloning, hashing, list joining, web error
 * ids, match mode rules and XML serialization. Only SerializationTests derives from GameTest,
 * which gives it a fresh TempFolder for its file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

public class BoardStateTests
{
    [Fact]
    public void BuildsXRowsOfYZeroTilesAndClonesDeeply()
    {
        // Three rows of four zero tiles.
        BoardState board = new BoardState(3, 4);

        Assert.Equal(3, board.Rows.Count);
        Assert.All(board.Rows, row => Assert.Equal(new[] { 0, 0, 0, 0 }, row.Tiles));

        BoardState clone = board.Clone();
        // The original stays 0, so Clone gives each row its own tile array instead of sharing it.
        clone.Rows[1].Tiles[2] = 7;

        Assert.Equal(0, board.Rows[1].Tiles[2]);
        Assert.Equal(7, clone.Rows[1].Tiles[2]);
    }
}

public class UtilsTests
{
    [Fact]
    public void EncryptIsUppercaseHexMd5()
    {
        // The expected hash is 32 uppercase hex characters, two for each of the 16 digest bytes.
        Assert.Equal("5D41402ABC4B2A76B9719D911017C592", Utils.Encrypt("hello"));
    }

    [Theory]
    [InlineData(new[] { "a", "bc", "d" }, "a;bc;d")]
    [InlineData(new string[0], "")]
    public void ListJoinsWithoutTrailingDelimiter(string[] items, string expected)
    {
        Assert.Equal(expected, Utils.ConvertListToDelimitedString(new List<string>(items), ';'));
    }
}

public class EventArgsWebErrorTests
{
    [Theory]
    [InlineData(92, WebError.FriendIsBlocked)]
    [InlineData(7, WebError.Unknown)]
    public void ServerIdMapsToDefinedErrorOrUnknown(int id, WebError expected)
    {
        Assert.Equal(expected, new EventArgsWebError(id, "message").ErrorId);
    }
}

public class MatchModeTests
{
    [Fact]
    public void OnlyVersusModesRequireALocalCore()
    {
        // GetValues and Where keep declaration order, so the expected array must list exactly
        // these two modes in that order.
        MatchModes[] needing = Enum.GetValues<MatchModes>().Where(MatchMode.RequiresLocalCore).ToArray();

        Assert.Equal(new[] { MatchModes.HackTheCore, MatchModes.Blitzkrieg }, needing);
    }
}

public class SerializationTests : GameTest
{
    [Fact]
    public void EncryptedFileHidesXmlAndReadsBack()
    {
        BoardState board = new BoardState(2, 3);
        board.Rows[1].Tiles[2] = 5;
        string path = Path.Combine(TempFolder, "board.sav");

        Serialization.ToFile(board, path, true);

        string raw = Encoding.UTF8.GetString(File.ReadAllBytes(path));
        // With encryption on, neither the XML header nor the type name appears in the raw bytes.
        Assert.DoesNotContain("<?xml", raw);
        Assert.DoesNotContain("BoardState", raw);
        BoardState back = Serialization.FromString<BoardState>(Serialization.ReadFile(path, true));
        // Height is the second constructor argument, 3, the row length.
        Assert.Equal(3, back.Height);
        Assert.Equal(new[] { 0, 0, 5 }, back.Rows[1].Tiles);
    }

    [Fact]
    public void ByteArrayRoundTripKeepsSubclassedItems()
    {
        TextItems items = new TextItems();
        items.Version = 4;
        items.Items.Add(new TextItem { Id = "A", Text = "one" });
        // A subclass item in the list; reading its list back shows the subclass survives the byte
        // array round trip.
        items.Items.Add(new RandomisedTextItem { Id = "B", TextList = new List<string> { "x", "y" } });

        TextItems back = Serialization.FromByteArray<TextItems>(Serialization.ToByteArray(items));

        Assert.Equal(4, back.Version);
        Assert.Equal("one", back.GetTextItem("A").Text);
        Assert.Equal(new[] { "x", "y" }, back.GetTextItem("B").GetList());
    }
}
