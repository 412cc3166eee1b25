/*
 * Drives the Game scene through the engine harness. TableA loads Lobby, optionally taps the guest
 * login so that requests reach the game server started by Servers.Start, then loads Game and seats
 * the client as the active player with a fresh MatchData. Tests lay tiles on board rows by code,
 * set the in-game state, tap scene objects found by name, and assert on the board, the zones, tile
 * colours, the current instruction notice and the output log. Requests are checked through Output:
 * WaitRequest looks for the server's "REQ" lines, and Sent also accepts the client's
 * dropped-request line, so tests without a login still see sends that were attempted.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.renredex.goxlib.model.rummymeld;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI.Extensions;
using Xunit;
using Error = BoardManager.MeldsError;
using State = InGameStateHandler.InGameState;

/// <summary>The Game scene as the program builds it, after the Lobby (Overlord), the client seated at screen 0.</summary>
public abstract class TableA : EngineTest
{
    /// <summary>
    /// Every table test registers the scenes and starts the servers; Servers.Start returns at once
    /// after its first call, so all classes share one pair of servers.
    /// </summary>
    protected TableA() { Scenes.Register(); Servers.Start(); }

    protected static GameGUI Gui => GameGUI.Instance;
    protected static BoardManager Board => Gui.BoardManager;
    protected static TableManager Table => Gui.TableManager;
    protected static MatchData Match => Overlord.Instance.MatchData;
    /// <summary>
    /// Null when no instruction is current, so an expected null notice means none was shown.
    /// </summary>
    protected static string Notice => InstructionsManager.Instance.CurrentInstruction?.NotifMessage;
    /// <summary>
    /// Setting the state runs one frame, so the objects that depend on it, such as the buttons and
    /// the pile arrow, are updated before the next assertion.
    /// </summary>
    protected static State GameState { set { InGameStateHandler.CurrentInGameState = value; Frames(1); } }

    /// <summary>Lobby (a guest session when a request must reach the server), then Game; the client's seat plays.</summary>
    protected static void OpenTable(bool login = false)
    {
        // Clears stored local data first so that state left by an earlier test does not carry over
        // into this table.
        LocalUserData.ClearData();
        SceneManager.LoadScene("Lobby");
        Frames(2);
        if (login)
        {
            Engine.Tap(Engine.Find("GuestButton"));
            // Waits for the session to start, so later requests go to the server instead of being
            // dropped.
            WaitFor(() => Output.Contains("Session started"));
        }
        SceneManager.LoadScene("Game");
        Frames(2);
        // Replaces the match data once Game has loaded: CanMeld is on and there is one player, the
        // client, who is active; BreakRules later edits this Players[0].
        Overlord.Instance.MatchData = new MatchData { CanMeld = true, Players = { new CPlayerS { is_me = true, is_active = true } } };
        // Set directly rather than through GameState, so no frame runs here.
        InGameStateHandler.CurrentInGameState = State.IDLE;
    }

    protected static PieceScript Tile(int code)
    {
        // Makes a tile from the piece prefab; setting PieceCode also names it and sets its face,
        // as CodeSetsFace checks.
        PieceScript piece = Object.Instantiate(Overlord.PrefabData.PiecePrefab).GetComponent<PieceScript>();
        piece.PieceCode = code;
        return piece;
    }

    /// <summary>Lays the codes on a board row a tile width apart; "_" leaves a tile-wide gap.</summary>
    protected static List<PieceScript> Lay(string codes, int row = 0)
    {
        List<PieceScript> tiles = new List<PieceScript>();
        float x = 0f;
        // Each space-separated entry moves x on by one tile width, "_" included, so in "105 _ 107"
        // the 107 lies two widths from 105. That is more than the 1.5 widths at which tiles still
        // touch, so the two tiles fall into separate melds.
        foreach (string code in codes.Split(' ', System.StringSplitOptions.RemoveEmptyEntries))
        {
            if (code != "_")
            {
                tiles.Add(Tile(int.Parse(code)));
                Board.AddPieceToBoard(tiles[tiles.Count - 1], row, new Vector2(x, 0f));
            }
            x += DataValues.PIECE_WIDTH;
        }
        return tiles;
    }

    /// <summary>
    /// Each tap runs one frame so that the handler's effects are visible to the next assertion.
    /// </summary>
    protected static void Tap(string name) { Engine.Tap(Engine.Find(name)); Frames(1); }
    protected static void Tap(Component c) { Engine.Tap(c.gameObject); Frames(1); }
    protected static bool Shown(string name) => Engine.Find(name).activeInHierarchy;
    protected static int[] Codes(IEnumerable<PieceScript> tiles) => tiles.Select(t => t.PieceCode).ToArray();
    protected static int[] Ints(string s) => s.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();

    /// <summary>Waits for the game server stand-in's line for the request, with the fragment in its data.</summary>
    protected static void WaitRequest(string name, string fragment = "")
    {
        // Only lines beginning "REQ <name> " count, so a name that merely prefixes another
        // request's name does not match; the fragment may appear anywhere in that line.
        WaitFor(() => Output.Split('\n').Any(l => l.StartsWith("REQ " + name + " ") && l.Contains(fragment)));
    }

    /// <summary>The program sent (or, with no session, tried to send) the request.</summary>
    protected static bool Sent(string name) => Output.Contains("Request " + name) || Output.Contains("request " + name + " dropped");
}

/// <summary>
/// Meld detection on board rows and the tap flow of the melding phase.
/// </summary>
public class TableABoard : TableA
{
    [Fact]
    public void MeldTapOnRowWithRunAndBadGroup()
    {
        OpenTable();
        // Row 0 holds a run 105 106 107, a gap, then 109 209 159, which touch and form a second
        // meld that is not valid.
        List<PieceScript> tiles = Lay("105 106 107 _ 109 209 159");
        BoardStatus status = new BoardStatus();
        Board.UpdateBoardStatus(status);
        // Points are counted per group, 18 for the run and 0 for the invalid group, which gives
        // MELDS_NO_POINTS; GetPointsOnBoard's 45 is a separate total over the board.
        Assert.Equal(new[] { 18, 0 }, status.BoardMeldGroupsList.Select(Util.GetMeldPoints));
        Assert.Equal(new[] { true, false }, status.BoardMeldGroupsList.Select(Util.EvaluateMeldRun));
        Assert.Equal(Error.MELDS_NO_POINTS, status.MeldsError);
        Assert.Equal(45, Board.GetPointsOnBoard());

        GameState = State.DISCARD;
        // In DISCARD the Meld button starts the melding phase and colours the groups: the valid
        // run green, the others red, with the error's string key as the notice.
        Tap("MeldButton");
        Assert.True(Gui.ClientMeldingPhase);
        Assert.Equal("STR_MELDS_NO_POINTS", Notice);
        Assert.All(tiles.Take(3), t => Assert.Equal(Color.green, t.ImageComponent.color));
        Assert.All(tiles.Skip(3), t => Assert.Equal(Color.red, t.ImageComponent.color));

        // Tapping a tile of the invalid group moves nothing, so all six tiles stay on the board.
        Tap(tiles[4]);
        Assert.Equal(6, Board.PiecesCount);
        // Tapping any tile of the valid run moves the whole run, in order, into the client's meld
        // zone and leaves the other group on the row, recording one undo action.
        Tap(tiles[1]);
        Assert.Equal(new[] { 105, 106, 107 }, Codes(Gui.ClientMeldZone.GetMeldLine(0).Pieces));
        Assert.Equal(new[] { 109, 209, 159 }, Codes(Board.BoardRows[0].PieceList));
        Assert.Equal(1, Gui.GetUndoActions());
    }

    // The first-meld rule: any touching tiles count as melds; points (a joker scores the tile it stands for) and a run.
    [Theory]
    [InlineData("105 _ 107 _ 109", "", "", Error.MELDS_OK)]
    [InlineData("105 106", "", "", Error.MELDS_NO_POINTS_NO_RUNS)]
    [InlineData("110 111 112", "", "", Error.MELDS_NO_POINTS)]
    [InlineData("101 102 500", "", "", Error.MELDS_NO_POINTS)]
    [InlineData("111 211 311", "112 212 312", "", Error.MELDS_NO_RUNS)]
    [InlineData("107 108 109 _ 207 307 407", "", "", Error.MELDS_OK)]
    [InlineData("106 107 108 _ 207 307 407", "", "", Error.MELDS_NO_POINTS)]
    [InlineData("113 213 500", "110 111 550", "", Error.MELDS_OK)]
    [InlineData("112 212 312", "", "211 212 213", Error.MELDS_OK)]
    public void FirstMeldRule(string row0, string row1, string pending, Error expected)
    {
        OpenTable();
        // Row 1 is laid even in single-row cases; Lay with "" adds nothing.
        Lay(row0);
        Lay(row1, 1);
        // PendingMelds must exist for a pending meld to be added; it is counted together with the
        // board, and the last case passes with one board group plus a pending meld.
        BoardStatus status = new BoardStatus { PendingMelds = new List<List<PieceScript>>() };
        if (pending != "")
            status.PendingMelds.Add(Ints(pending).Select(Tile).ToList());
        Board.UpdateBoardStatus(status);
        Assert.Equal(expected, status.MeldsError);
    }

    // Runs and groups with jokers: kind 1 run, 2 group, 0 none; valid melds turn green, others red.
    [Theory]
    [InlineData("107 105 106", 1, 18)]
    [InlineData("105 500 107", 1, 18)]
    [InlineData("112 113 500", 1, 36)]
    [InlineData("500 550 101", 1, 6)]
    [InlineData("109 209 500", 2, 27)]
    [InlineData("113 101 102", 0, 0)]
    [InlineData("105 155 106", 0, 0)]
    [InlineData("105 206 107", 0, 0)]
    [InlineData("109 159 209", 0, 0)]
    [InlineData("109 209 309 409 500", 0, 0)]
    public void RunsAndGroupsWithJokers(string codes, int kind, int points)
    {
        OpenTable();
        List<PieceScript> tiles = Lay(codes);
        BoardStatus status = new BoardStatus();
        Board.UpdateBoardStatus(status);
        // ColorMelds colours the tiles and sets each tile's MeldGroup: the group list for a valid
        // meld, null for an invalid one.
        Board.ColorMelds(status.BoardMeldGroupsList);
        // The laid tiles touch, so they always form exactly one group, valid or not.
        List<PieceScript> meld = Assert.Single(status.BoardMeldGroupsList);
        // Kind 2, a group, is valid but is no run: EvaluateMeldRun is false, yet its tiles still
        // turn green.
        Assert.Equal(kind == 1, Util.EvaluateMeldRun(meld));
        Assert.Equal(points, Util.GetMeldPoints(meld));
        Assert.All(tiles, t => Assert.Equal(kind > 0 ? Color.green : Color.red, t.ImageComponent.color));
        Assert.All(tiles, t => Assert.Equal(kind > 0 ? meld : null, t.MeldGroup));
    }

    // Tiles touch when under 1.5 tile widths apart, in x order whatever the laying order; a lone tile is no meld.
    [Theory]
    [InlineData("0 50 100|200 250", "3 2")]
    [InlineData("0 74 149", "2")]
    [InlineData("100 0 50", "3")]
    [InlineData("0|0 50", "2")]
    public void TouchingTilesOnRows(string rows, string sizes)
    {
        OpenTable();
        // Each '|' separates one row of raw x positions, not codes; codes are assigned from 101
        // upward in laying order across all rows.
        string[] parts = rows.Split('|');
        int code = 101;
        for (int r = 0; r < parts.Length; r++)
            foreach (int x in Ints(parts[r]))
                Board.AddPieceToBoard(Tile(code++), r, new Vector2(x, 0f));
        BoardStatus status = new BoardStatus();
        Board.UpdateBoardStatus(status);
        // A lone tile forms no group, so "0|0 50" gives a single group of 2, and "100 0 50" gives
        // one group of 3 even though it was laid out of order.
        Assert.Equal(Ints(sizes), status.BoardMeldGroupsList.Select(g => g.Count));
        // Each group must list its tiles in ascending local x, whatever order AddPieceToBoard was
        // called in.
        Assert.All(status.BoardMeldGroupsList, g => Assert.Equal(g.OrderBy(t => t.transform.localPosition.x), g));
    }

    [Fact]
    public void PointsRemoveAndEmpty()
    {
        OpenTable();
        // Two jokers (500) lie between 105 and 113, with 201 on row 1, for a board total of 119.
        List<PieceScript> tiles = Lay("105 500 500 _ 113");
        Lay("201", 1);
        Assert.Equal(119, Board.GetPointsOnBoard());
        // One call by code removes both 500 tiles and destroys them; the engine finishes a destroy
        // at the end of the frame, hence Frames(1) before the null checks.
        Board.RemovePieceFromBoard(500);
        Frames(1);
        Assert.True(tiles[1] == null && tiles[2] == null);
        // Without the two jokers the total falls by 100, from 119 to 19.
        Assert.Equal(19, Board.GetPointsOnBoard());
        Board.EmptyBoardRows();
        Frames(1);
        Assert.Equal(0, Board.PiecesCount);
        Assert.True(tiles[0] == null && tiles[3] == null);
        // EmptyBoardRows destroys the tiles on every row, so row 1's transform is left with no
        // children.
        Assert.Equal(0, Board.BoardRows[1].transform.childCount);
    }
}

public class TableATiles : TableA
{
    [Theory]
    [InlineData(107, "Piece 7 1", "7", 1)]
    [InlineData(263, "Piece 13 2", "13", 2)]
    [InlineData(401, "Piece 1 4", "1", 4)]
    [InlineData(550, "Piece J", null, 0)]
    public void CodeSetsFace(int code, string name, string number, int colour)
    {
        OpenTable();
        // The tile is created as 312 and then recoded, so the test checks that a second PieceCode
        // assignment replaces both the name and the face.
        PieceScript tile = Tile(312);
        tile.PieceCode = code;
        Assert.Equal(name, tile.name);
        // The joker code 550 shows the joker image and hides the number; numbered tiles do the
        // opposite, with the text coloured from the colour code (107 shows "7" in colour 1).
        Assert.Equal(number == null, tile.JollyImage.gameObject.activeSelf);
        Assert.Equal(number != null, tile.TextDisplay.gameObject.activeSelf);
        if (number != null)
        {
            Assert.Equal(number, tile.TextDisplay.text);
            Assert.Equal(Util.GetColorFromCardColorCode(colour), tile.TextDisplay.color);
        }
    }

    [Fact]
    public void BadgeBrokenAndScale()
    {
        OpenTable();
        PieceScript tile = Tile(105);
        Assert.False(tile.StealOwnership.gameObject.activeSelf);
        // The steal badge shows for OPPONENT and CLIENT, each with its own sprite, and is hidden
        // again for NONE.
        tile.Steal = PieceScript.StealType.OPPONENT;
        Assert.True(tile.StealOwnership.gameObject.activeSelf);
        Assert.Same(Overlord.SpriteData.PieceOwnerOpponentSprite, tile.StealOwnership.sprite);
        tile.Steal = PieceScript.StealType.CLIENT;
        Assert.Same(Overlord.SpriteData.PieceOwnerClientSprite, tile.StealOwnership.sprite);
        tile.Steal = PieceScript.StealType.NONE;
        Assert.False(tile.StealOwnership.gameObject.activeSelf);

        tile.WasBroken = true;
        // The global reset event clears WasBroken on a live tile.
        LocalEventDispatcher.DispatchEvent_ResetBrokenStatus();
        Assert.False(tile.WasBroken);

        tile.transform.localScale = new Vector3(2f, 2f, 1f);
        tile.ScaleDown();
        // ScaleDown sets an absolute scale of 0.4, whatever the current scale (2 here).
        Assert.Equal(Vector3.one * 0.4f, tile.transform.localScale);
        tile.ResetScale();
        tile.transform.localScale = Vector3.one;
        tile.ResetScale();
        Assert.Equal(Vector3.one, tile.transform.localScale);
    }
}

public class TableADiscards : TableA
{
    /// <summary>
    /// The drop target for discards; tests drag a board tile onto this list the way a player would.
    /// </summary>
    static ReorderableList Drops => Engine.Find("DiscardsZone").GetComponent<ReorderableList>();

    [Fact]
    public void DropOnDiscardsSendsTheCard()
    {
        OpenTable(login: true);
        List<PieceScript> tiles = Lay("105 106 107 108");
        Table.ShowDiscardsZone();
        GameState = State.DRAW;
        // A drop in DRAW is refused and the board still holds four tiles; only the drop in DISCARD
        // sends REQ_INGAME_DISCARD with card_code 108 and ends the turn in IDLE.
        ReorderableList.Drag(tiles[3].gameObject, Drops);
        Assert.Equal(4, Board.PiecesCount);
        GameState = State.DISCARD;
        ReorderableList.Drag(tiles[3].gameObject, Drops);
        WaitRequest("REQ_INGAME_DISCARD", "\"card_code\":108");
        Assert.Equal(108, Table.DiscardsZone.GetLastDiscardedCode());
        Assert.Equal(3, Board.PiecesCount);
        Assert.Equal(State.IDLE, InGameStateHandler.CurrentInGameState);
    }

    [Fact]
    public void AddRemoveAndClear()
    {
        OpenTable();
        DiscardsZone zone = Table.DiscardsZone;
        // An empty zone reports 0 as its last code, and removing from it only writes an error
        // report to the output.
        Assert.Equal(0, zone.GetLastDiscardedCode());
        zone.RemoveFromDiscarded(1);
        Assert.Contains("Bugsnag report: Cannot remove from empty list", Output);

        List<PieceScript> d = Ints("101 102 103 104").Select(c => zone.AddPiece(Tile(c))).ToList();
        // The first discard lies sideways at 90 degrees and has no PickUpDiscarded; the later ones
        // sit at x 70, 120 and 170, 50 apart.
        Assert.Equal(90f, d[0].transform.eulerAngles.z, 3);
        Assert.Null(d[0].GetComponent<PickUpDiscarded>());
        Assert.Equal(new[] { 70f, 120f, 170f }, d.Skip(1).Select(p => p.RectTransform.anchoredPosition.x));
        Assert.All(d, p => Assert.Same(zone.ScrollRect.content, p.transform.parent));
        Assert.Equal(104, zone.GetLastDiscardedCode());

        // RemoveFromDiscarded(2) drops the two newest, 104 and 103, leaving 102 as the last code.
        zone.RemoveFromDiscarded(2);
        Frames(1);
        Assert.True(d[3] == null && d[2] == null);
        Assert.Equal(102, zone.GetLastDiscardedCode());
        zone.AddPiece(Tile(105));
        // ClearExceptFirst removes everything but the sideways first discard, including the 105
        // added after the removal.
        zone.ClearExceptFirst();
        Frames(1);
        Assert.Equal(new[] { 101 }, Codes(zone.ListDropPieces));
    }

    // A discard needs a taken discard melded and, before the first meld, pending melds of 45 points with a run.
    [Theory]
    [InlineData(false, "101 102 103", "101", false, "STR_MELDS_NO_POINTS")]
    [InlineData(false, "111 211 311 _ 112 212 312", "111 112", false, "STR_MELDS_NO_RUNS")]
    [InlineData(false, "111 112 113 _ 110 210 310", "111 110", false, null)]
    [InlineData(true, "101 102 103", "101", false, null)]
    [InlineData(false, "", "", true, "STR_TUT_MELD_BROKEN")]
    [InlineData(false, "", "", false, null)]
    public void DiscardRules(bool melded, string row, string meldTaps, bool takeDiscard, string expected)
    {
        OpenTable();
        Match.ClientHasSuccessfulMelds = melded;
        // Every case appends a gap and 401, the tile dragged to the discards; the meld taps first
        // move whole melds into the meld zone.
        List<PieceScript> tiles = Lay(row + " _ 401");
        Table.ShowDiscardsZone();
        if (takeDiscard)
        {
            GameState = State.DRAW;
            Table.DiscardsZone.AddPiece(Tile(201));
            // Takes the newest of two discards; since that tile is never melded, the following
            // discard is refused with STR_TUT_MELD_BROKEN.
            Tap(Table.DiscardsZone.AddPiece(Tile(202)));
        }
        GameState = State.DISCARD;
        if (meldTaps != "")
        {
            Tap("MeldButton");
            foreach (int code in Ints(meldTaps))
                Tap(tiles.First(t => t.PieceCode == code));
        }
        ReorderableList.Drag(tiles.Last().gameObject, Drops);
        Assert.Equal(expected, Notice);
        // A refused discard sends nothing, stays in DISCARD and leaves the tile on row 0 under the
        // row's transform; an accepted one sends, goes to IDLE and parents the tile to the
        // discards content.
        Assert.Equal(expected == null, Sent("REQ_INGAME_DISCARD"));
        Assert.Equal(expected == null ? State.IDLE : State.DISCARD, InGameStateHandler.CurrentInGameState);
        // ClientHasSuccessfulMelds becomes true only when a discard is accepted after melding in
        // this turn; the refused cases with meld taps leave it false.
        Assert.Equal(melded || (expected == null && meldTaps != ""), Match.ClientHasSuccessfulMelds);
        Assert.Equal(expected != null, Board.BoardRows[0].PieceList.Contains(tiles.Last()));
        Assert.Same(expected == null ? Table.DiscardsZone.ScrollRect.content : Board.BoardRows[0].transform, tiles.Last().transform.parent);
    }

    // A tap on a discard (1..3; 3 is the newest, 0 the sideways first one) by state, first meld and board count:
    // a number is the chain taken, else the red notice.
    [Theory]
    [InlineData(State.DRAW, true, true, 5, 1, "3")]
    [InlineData(State.DRAW, true, true, 4, 1, "STR_TUT_TOOFEW")]
    [InlineData(State.DRAW, true, true, 3, 3, "1")]
    [InlineData(State.DRAW, true, true, 2, 3, "STR_TUT_TOOFEW_LESS")]
    [InlineData(State.DRAW, false, true, 0, 3, "1")]
    [InlineData(State.DRAW, false, true, 9, 2, "STR_TUT_NOBREAK")]
    [InlineData(State.DRAW, false, false, 9, 3, "STR_TUT_CAN_MELD")]
    [InlineData(State.DRAW, true, true, 9, 0, null)]
    [InlineData(State.DISCARD, true, true, 9, 3, "STR_TUT_BREAK_DISCARD")]
    [InlineData(State.MELD, true, true, 9, 3, "STR_TUT_BREAK_DISCARD")]
    [InlineData(State.IDLE, true, true, 9, 3, "STR_TUT_WRONG_TURN")]
    [InlineData(State.IDLE, true, false, 9, 3, "STR_TUT_MUST_BE_PLAYING")]
    public void BreakRules(State state, bool melded, bool canMeld, int board, int tap, string expected)
    {
        OpenTable();
        Match.ClientHasSuccessfulMelds = melded;
        Match.CanMeld = canMeld;
        // The seat is active unless the state is IDLE with CanMeld off; the last case uses that to
        // get STR_TUT_MUST_BE_PLAYING instead of STR_TUT_WRONG_TURN.
        Match.Players[0].is_active = state != State.IDLE || canMeld;
        // Board tiles are 401 upward, a gap apart, so each one stays a lone tile, and codes below
        // 400 later pick out the discards that were taken.
        Lay(string.Join(" _ ", Enumerable.Range(1, board).Select(i => 400 + i)));
        Table.ShowDiscardsZone();
        // d[0] is the sideways first discard (101) and d[3] the newest (104); a take moves d[tap]
        // and every newer discard, which is 4 - tap tiles.
        List<PieceScript> d = Ints("101 102 103 104").Select(c => Table.DiscardsZone.AddPiece(Tile(c))).ToList();
        GameState = state;
        Tap(d[tap]);
        // A numeric expected value is the number of tiles taken, and anything else is the expected
        // notice with nothing taken. For example, tap 1 with 5 board tiles takes 102 103 104, but
        // with 4 board tiles the same tap gives STR_TUT_TOOFEW.
        int taken = int.TryParse(expected, out int n) ? n : 0;
        Assert.Equal(taken > 0 ? null : expected, Notice);
        Assert.Equal(4 - taken, Table.DiscardsZone.ListDropPieces.Count);
        Assert.Equal(board + taken, Board.PiecesCount);
        if (taken > 0)
        {
            Assert.Equal(State.DISCARD, InGameStateHandler.CurrentInGameState);
            // The taken tiles reach the board in discard order, and the tapped tile is marked
            // WasBroken.
            Assert.Equal(Codes(d.Skip(tap)), Codes(Board.BoardRows.SelectMany(r => r.PieceList).Where(p => p.PieceCode < 400)));
            Assert.True(Board.BoardRows.SelectMany(r => r.PieceList).First(p => p.PieceCode == d[tap].PieceCode).WasBroken);
        }
    }
}

public class TableADoubles : TableA
{
    [Fact]
    public void DeclareAndRefuseReachServer()
    {
        OpenTable(login: true);
        // Three doubles fill the doubles content and show both the zone and the Refuse button;
        // tapping the middle one (213) sends a declare with its code and removes that entry.
        Table.UpdatePlayerDoubles(new ArrayList { 105, 213, 309 });
        Transform content = Engine.Find("DoublesContent").transform;
        Assert.True(Shown("DoublesZone") && Shown("RefuseButton"));
        Assert.Equal(3, content.childCount);
        Tap(content.GetChild(1));
        WaitRequest("REQ_INGAME_DECLARE", "\"card_code\":213");
        Assert.Equal(2, content.childCount);
        Tap("RefuseButton");
        WaitRequest("REQ_INGAME_REFUSE");
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(2, false)]
    [InlineData(3, true)]
    public void RefuseFromThreeDoubles(int count, bool refuse)
    {
        OpenTable();
        // A count of 0 passes null rather than an empty list, and the zone stays hidden; the
        // Refuse button appears only with three doubles.
        Table.UpdatePlayerDoubles(count == 0 ? null : new ArrayList(Enumerable.Range(101, count).ToList()));
        Assert.Equal(count > 0, Shown("DoublesZone"));
        Assert.Equal(refuse, Engine.Find("RefuseButton").activeSelf);
        Assert.Equal(count, Engine.Find("DoublesContent").transform.childCount);
    }

    [Fact]
    public void CountsFromMatchDataAndHeldTile()
    {
        OpenTable();
        // With the fresh MatchData's totals the update event hides the zone; once TotalDoublesBig
        // and TotalDoublesSmall are set, it shows them as text.
        LocalEventDispatcher.DispatchEvent_UpdateDoubles();
        Assert.False(Shown("DoublesZone"));
        Match.TotalDoublesBig = 2;
        Match.TotalDoublesSmall = 1;
        LocalEventDispatcher.DispatchEvent_UpdateDoubles();
        Assert.True(Shown("DoublesZone"));
        Assert.Equal("2", Engine.Find("BigDoubles").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.Equal("1", Engine.Find("SmallDoubles").GetComponent<TMPro.TextMeshProUGUI>().text);

        Table.DoublesZone.ActivateRefuseButton();
        // While a tile is held, Refuse sends nothing; after the tile is released the same tap
        // sends. There is no login here, so Sent matches the dropped-request line.
        Gui.SetGrabbedPiece(Lay("101")[0]);
        Tap("RefuseButton");
        Assert.False(Sent("REQ_INGAME_REFUSE"));
        Gui.SetGrabbedPiece(null);
        Tap("RefuseButton");
        Assert.True(Sent("REQ_INGAME_REFUSE"));
    }
}

public class TableATrumpAndPile : TableA
{
    [Fact]
    public void TrumpTapTakesTheTrump()
    {
        OpenTable(login: true);
        // SetTrump names the trump tile the way a board tile is named (307 gives "Piece 7 3"); a
        // tap in DRAW sends the trump request, hides the zone, puts 307 on row 0 and moves to
        // DISCARD.
        Table.ShowTrumpZone();
        Table.TrumpZone.SetTrump(307);
        Assert.Equal("Piece 7 3", Table.TrumpZone.TrumpGamePiece.name);
        GameState = State.DRAW;
        Tap("TrumpZone");
        WaitRequest("REQ_INGAME_TRUMP_GET");
        Assert.False(Shown("TrumpZone"));
        Assert.Equal(new[] { 307 }, Codes(Board.BoardRows[0].PieceList));
        Assert.Equal(State.DISCARD, InGameStateHandler.CurrentInGameState);
    }

    [Fact]
    public void PileTapDrawsInDraw()
    {
        OpenTable(login: true);
        Table.ShowStackedPileZone();
        // The arrow over the pile is shown only in DRAW.
        Assert.False(Shown("ArrowIndicator"));
        GameState = State.DRAW;
        Assert.True(Shown("ArrowIndicator"));
        Tap("StackedPile");
        WaitRequest("REQ_INGAME_PICKUP_NEW");
        GameState = State.DISCARD;
        Assert.False(Shown("ArrowIndicator"));
    }

    // The pile shows 4 stack images and hides one more at 70, 42, 28 and 14 remaining.
    [Theory]
    [InlineData(106, 4)]
    [InlineData(70, 3)]
    [InlineData(42, 2)]
    [InlineData(28, 1)]
    [InlineData(14, 0)]
    public void PileImagesByRemaining(int remaining, int images)
    {
        OpenTable();
        Table.ShowStackedPileZone();
        // The count is shown as text, and the active stack images must be the first n of
        // StackImages, as the last line checks.
        Table.SetRemainingStackedPieces(remaining);
        Assert.Equal(remaining.ToString(), Table.StackedCardsPileZone.RemainingPiecesDisplay.text);
        Assert.Equal(images, Table.StackedCardsPileZone.StackImages.Count(i => i.gameObject.activeSelf));
        Assert.True(Enumerable.Range(0, images).All(i => Table.StackedCardsPileZone.StackImages[i].gameObject.activeSelf));
    }

    // Taking the trump or a new tile needs the DRAW state, no held tile (and a trump on the table).
    [Theory]
    [InlineData("StackedPile", State.DRAW, 0, false, true)]
    [InlineData("StackedPile", State.IDLE, 0, false, false)]
    [InlineData("StackedPile", State.DRAW, 0, true, false)]
    [InlineData("TrumpZone", State.DRAW, 110, false, true)]
    [InlineData("TrumpZone", State.DISCARD, 110, false, false)]
    [InlineData("TrumpZone", State.DRAW, 110, true, false)]
    [InlineData("TrumpZone", State.DRAW, 0, false, false)]
    public void DrawGuards(string zone, State state, int trump, bool holding, bool sent)
    {
        OpenTable();
        Table.ShowTrumpZone();
        Table.ShowStackedPileZone();
        Table.TrumpZone.SetTrump(trump);
        // One board tile (401) is laid in every case; a trump take adds the trump tile locally,
        // while a pile request adds none, so the count gains one only for a sent trump.
        PieceScript held = Lay("401")[0];
        GameState = state;
        if (holding)
            Gui.SetGrabbedPiece(held);
        Tap(zone);
        Assert.Equal(sent, Sent(zone == "TrumpZone" ? "REQ_INGAME_TRUMP_GET" : "REQ_INGAME_PICKUP_NEW"));
        // When nothing is sent and no tile is held, the notice depends on the state: IDLE gives
        // STR_TUT_WRONG_TURN, DISCARD gives STR_TUT_BREAK_DISCARD, and DRAW (with no trump on the
        // table) gives none.
        Assert.Equal(sent || holding || state == State.DRAW ? null : state == State.IDLE ? "STR_TUT_WRONG_TURN" : "STR_TUT_BREAK_DISCARD", Notice);
        Assert.Equal(1 + (sent && trump > 0 ? 1 : 0), Board.PiecesCount);
    }
}

public class TableAMeldButtons : TableA
{
    [Fact]
    public void MeldUndoDoneThroughATurn()
    {
        OpenTable();
        List<PieceScript> tiles = Lay("110 111 112 _ 201");
        GameState = State.DRAW;
        // In DRAW none of the four buttons shows; in DISCARD Meld shows but Declare Trump does
        // not.
        Assert.False(Shown("MeldButton") || Shown("DoneButton") || Shown("DeclareTrumpButton") || Shown("UndoButton"));
        GameState = State.DISCARD;
        Assert.True(Shown("MeldButton") && !Shown("DeclareTrumpButton"));
        Tap("MeldButton");
        Assert.True(Gui.ClientMeldingPhase && Shown("DoneButton") && !Shown("MeldButton"));
        // Entering DISCARD again during the melding phase keeps Done visible and Meld hidden.
        GameState = State.DISCARD;
        Assert.True(Shown("DoneButton") && !Shown("MeldButton"));
        // Tapping one run tile moves all three, leaving only 201 on the board and making Undo
        // visible.
        Tap(tiles[0]);
        Assert.True(Shown("UndoButton"));
        Assert.Equal(1, Board.PiecesCount);

        // Undo puts the run back on the row in its order, empties the meld zone, ends the melding
        // phase and returns the tiles to white.
        Tap("UndoButton");
        Assert.Equal(new[] { 110, 111, 112, 201 }, Codes(Board.BoardRows[0].PieceList));
        Assert.Equal(0, Gui.ClientMeldZone.GetMeldsCount());
        Assert.False(Shown("UndoButton") || Shown("DoneButton") || Gui.ClientMeldingPhase);
        Assert.True(Shown("MeldButton"));
        Assert.All(tiles, t => Assert.Equal(Color.white, t.ImageComponent.color));

        Tap("MeldButton");
        // Done with nothing melded also ends the phase and clears the colouring.
        Tap("DoneButton");
        Assert.True(Shown("MeldButton") && !Shown("DoneButton") && !Gui.ClientMeldingPhase);
        Assert.All(tiles, t => Assert.Equal(Color.white, t.ImageComponent.color));
        GameState = State.IDLE;
        Assert.False(Shown("MeldButton"));
    }

    [Fact]
    public void DeclareTrumpReachesServer()
    {
        OpenTable(login: true);
        Match.ClientHasTrumpInStartingCards = true;
        // CheckCanDeclareTrump reads the flag and enables the button, which entering DISCARD then
        // shows.
        Table.CheckCanDeclareTrump();
        GameState = State.DISCARD;
        Tap("DeclareTrumpButton");
        WaitRequest("REQ_INGAME_TRUMP_DECLARE");
    }

    // In DISCARD the Meld button needs the client's turn, CanMeld and more than 3 board tiles.
    [Theory]
    [InlineData(0, true, 4, true)]
    [InlineData(0, true, 3, false)]
    [InlineData(0, false, 9, false)]
    [InlineData(1, true, 9, false)]
    public void MeldButtonConditions(int turn, bool canMeld, int board, bool shown)
    {
        OpenTable();
        Match.Turn = turn;
        Match.CanMeld = canMeld;
        Lay(string.Join(" _ ", Enumerable.Range(1, board).Select(i => 100 + i)));
        // One pending undo action makes Undo show in DISCARD only on the client's turn (Turn 0),
        // whatever the Meld conditions are.
        LocalEventDispatcher.DispatchEvent_UndoActionsCountChange(1);
        GameState = State.DISCARD;
        Assert.Equal(shown, Shown("MeldButton"));
        Assert.Equal(turn == 0, Shown("UndoButton"));
    }

    [Fact]
    public void NothingWhileATileIsHeld()
    {
        OpenTable();
        List<PieceScript> tiles = Lay("110 111 112 113");
        GameState = State.DISCARD;
        Tap("MeldButton");
        Tap(tiles[0]);
        MeldOptions options = Table.MeldOptions;
        // Both buttons are forced visible so every tap below reaches its handler; with a tile held
        // none of them acts, leaving one undo action, the melding phase on and no trump declare.
        options.MeldButtonTextPair.Show();
        options.DeclareTrumpButtonTextPair.Show();
        Gui.SetGrabbedPiece(tiles[0]);
        foreach (string button in new[] { "UndoButton", "DoneButton", "MeldButton", "DeclareTrumpButton" })
            Tap(button);
        Assert.Equal(1, Gui.GetUndoActions());
        Assert.True(Gui.ClientMeldingPhase && Shown("DoneButton"));
        Assert.False(Sent("REQ_INGAME_TRUMP_DECLARE"));
    }
}

public class TableAMeldZone : TableA
{
    [Fact]
    public void PopulateGetRemoveClear()
    {
        OpenTable();
        // MeldZone1 goes with the panel MeldPanel1; it starts hidden and empty, and GetMeldLine(0)
        // returns null and writes an error report.
        MeldZoneScript zone = Engine.Find("MeldZone1").GetComponent<MeldZoneScript>();
        Assert.False(Shown("MeldPanel1"));
        Assert.Null(zone.GetMeldLine(0));
        Assert.Contains("Bugsnag report: MeldLineList is null or empty", Output);

        MeldLine line = zone.PopulateMeldZone(new ArrayList { 105, 106, 107 });
        zone.PopulateMeldZone(new ArrayList { 209, 309, 409 });
        Assert.True(Shown("MeldPanel1"));
        Assert.Equal(new[] { 105, 106, 107 }, Codes(line.Pieces));
        Assert.Equal(3, line.Content.childCount);
        Assert.Same(zone.UserHolder, line.UserHolder);
        Assert.Equal(2, zone.GetMeldsCount());
        Assert.Same(line, zone.GetMeldLine(0));
        // Index 2 with only two lines returns null and writes the index error.
        Assert.Null(zone.GetMeldLine(2));
        Assert.Contains("Bugsnag report: Meld Index is greater", Output);

        zone.RemoveMeldLine(line);
        Frames(1);
        // RemoveMeldLine destroys the line (null after a frame), and the next line moves to index
        // 0.
        Assert.True(line == null);
        Assert.Equal(new[] { 209, 309, 409 }, Codes(zone.GetMeldLine(0).Pieces));
        zone.Clear();
        Frames(1);
        Assert.Equal(0, zone.GetMeldsCount());
        Assert.False(Shown("MeldPanel1"));
    }

    // An opponent's tile added to a meld: its end by direction, the opponent badge, Pieces in meld order.
    [Theory]
    [InlineData("105 106 107", 104, -1, "104 105 106 107")]
    [InlineData("105 106 107", 500, 1, "105 106 107 500")]
    [InlineData("111 112 113", 500, 1, "500 111 112 113")]
    [InlineData("209 309 409", 109, 1, "109 209 309 409")]
    public void AddPieceToMeldGroup(string meld, int card, int direction, string sorted)
    {
        OpenTable();
        MeldZoneScript zone = Engine.Find("MeldZone2").GetComponent<MeldZoneScript>();
        MeldLine line = zone.PopulateMeldZone(new ArrayList(Ints(meld)));
        // A direction below 0 adds at the front of Content and one above 0 at the end, while
        // Pieces keeps meld order, so a tile added at the end may still come first (111 112 113
        // plus 500 lists 500 first, and 209 309 409 plus 109 lists 109 first).
        line.AddPieceToMeldGroup(card, direction);
        Assert.Equal(Ints(sorted), Codes(line.Pieces));
        // Content child 3 or 0 is the new tile: with direction 1 it is the last of four children
        // even when Pieces lists it first.
        PieceScript added = line.Content.GetChild(direction > 0 ? 3 : 0).GetComponent<PieceScript>();
        Assert.Equal(card, added.PieceCode);
        Assert.Equal(PieceScript.StealType.OPPONENT, added.Steal);
        Assert.Same(line, added.MeldLineParent);
        // Only the added tile carries the opponent badge.
        Assert.Equal(1, line.Pieces.Count(p => p.StealOwnership.gameObject.activeSelf));
    }
}
