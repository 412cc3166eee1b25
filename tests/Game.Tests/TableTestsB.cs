/*
 * Play-mode xUnit tests for the Game scene, run against the live scene. Each test first calls
 * Game() to reset the countdown and open a table after a guest login. It then lays tiles and
 * discards through the shared helpers and steps frames. Finally it checks scene objects, texts,
 * colours and the logged Output. Helpers look objects up by scene name on every call, and Now
 * reads and writes the in-game state shared by the whole scene. The tests are grouped by area:
 * table layout, undo, pooled animations, instruction banner, countdown views, chat bubble and
 * board expansion.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;
using State = InGameStateHandler.InGameState;
using TimerStates = CountdownTimersManager.TimerStates;

/// <summary>The Game scene after a guest login, with tiles laid the way the program lays them (T9–T15).</summary>
public abstract class TableBTest : TableA
{
    /// <summary>
    /// Every helper below goes through this lookup, so a renamed scene object breaks all tests that
    /// use its name.
    /// </summary>
    protected static GameObject Go(string name) { return Engine.Find(name); }
    protected static bool Active(string name) { return Go(name).activeInHierarchy; }
    /// <summary>
    /// Hides the inherited Tap so tests can tap by scene name; the object is resolved at the moment
    /// of the tap.
    /// </summary>
    protected static new void Tap(string name) { Engine.Tap(Go(name)); }
    protected static T Get<T>(string name) where T : Component { return Go(name).GetComponent<T>(); }
    protected static DiscardsZone Discards { get { return Table.DiscardsZone; } }
    /// <summary>
    /// The setter writes the handler's static state directly, which puts the client in DRAW or
    /// DISCARD without any server message.
    /// </summary>
    protected static State Now { get { return InGameStateHandler.CurrentInGameState; } set { InGameStateHandler.CurrentInGameState = value; } }
    protected static string Banner { get { return Get<TextMeshProUGUI>("InstructionsText").text; } }

    /// <summary>Guest login, then the Game scene; the client sits at seat 0 and has the turn.</summary>
    protected static void Game()
    {
        // Stops the countdown and zeroes Delta before the table opens, so a timer left by the
        // previous test cannot run into this one.
        Timer.StopTimer();
        Timer.Delta = 0;
        OpenTable(login: true);
    }

    /// <summary>
    /// Places the piece from Tile(code) on the given board row at local x. It then marks the piece
    /// draggable so drag and tap tests can act on it.
    /// </summary>
    protected static PieceScript Tile(int code, int row, float x)
    {
        PieceScript piece = Tile(code);
        Gui.BoardManager.AddPieceToBoard(piece, row, new Vector2(x, 0f));
        piece.IsDraggable = true;
        return piece;
    }

    /// <summary>
    /// Returns whatever AddPiece gives back, so a test can keep the discard and later check that it
    /// was destroyed.
    /// </summary>
    protected static PieceScript Discard(int code) { return Discards.AddPiece(Tile(code)); }

    /// <summary>
    /// Picks the red or green instruction object for the term and sets its sticky and colour-change
    /// flags. It then dispatches it as a local notify event, which is the way the banner tests feed
    /// notices.
    /// </summary>
    protected static void Notify(string term, bool red = false, bool sticky = false, bool colours = false)
    {
        InstructionObject notice = red ? InstructionsManager.Instance.GetRedInstructions(term) : InstructionsManager.Instance.GetGreenInstructions(term);
        notice.Sticky = sticky;
        notice.ChangeColorEnabled = colours;
        LocalEventDispatcher.DispatchEvent_NotifyMessage(notice);
    }

    /// <summary>
    /// Turns r, g, b and a each into a byte rounded from 0..1 and writes it as two hex digits. For
    /// example, (1, 0, 0, 1) gives "FF0000FF", so colours compare as plain strings.
    /// </summary>
    protected static string Rgb(Graphic g) { return string.Concat(new[] { g.color.r, g.color.g, g.color.b, g.color.a }.Select(v => ((int)Math.Round(v * 255f)).ToString("X2"))); }
}

public class TableBTable : TableBTest
{
    /// <summary>
    /// Scene names that must be inactive right after the table opens; the assert passes each name
    /// as its message, so a failure reports the zone.
    /// </summary>
    static readonly string[] Zones = { "DoublesZone", "DoublesTexts", "DiscardsZone", "DiscardsTexts", "TrumpZone", "TrumpTexts",
        "StackedPile", "StackedPileTexts", "BetSum", "MeldButton", "UndoButton", "DoneButton", "DeclareTrumpButton" };

    [Fact]
    public void TableB_Init_HidesZonesPlacesMeldButtons_AndDefaultClearsTheTable()
    {
        Game();
        // The Leave button also starts non-interactable.
        Assert.All(Zones, z => Assert.False(Active(z), z));
        Assert.False(Get<Button>("LeaveButton").interactable);
        // Table 600 high, discards 100 at scale 0.8, offset 10.
        Assert.Equal(-510f, Get<RectTransform>("MeldButtons").anchoredPosition.y, 3);
        Assert.Equal(-510f, Get<RectTransform>("MeldTexts").anchoredPosition.y, 3);

        // Shows zones, adds a discard, sets the pile count and shows the meld buttons, so the
        // reset below has something to clear.
        Table.ShowDiscardsZone();
        Table.ShowStackedPileZone();
        PieceScript d = Discard(401);
        Table.SetRemainingStackedPieces(10);
        Table.MeldOptions.MeldButtonTextPair.Show();
        // With 10 pieces remaining the first stack image is hidden, so the later check that all
        // four are active shows that the reset brought them back.
        Assert.False(Active("StackImage0"));
        Table.SetTableToDefault();
        // One frame is stepped because Unity destroys objects at the end of a frame. `d == null`
        // relies on Unity's equality, which reports a destroyed object as null.
        Frames(1);
        Assert.True(d == null);
        Assert.Empty(Discards.ListDropPieces);
        Assert.False(Active("DiscardsZone") || Active("StackedPile") || Active("MeldButton"));
        Assert.True(Enumerable.Range(0, 4).All(i => Go("StackImage" + i).activeSelf));
        // The count goes back to 106 rather than staying at the 10 set above.
        Assert.Equal("106", Get<TextMeshProUGUI>("RemainingPieces").text);

        // Leave only acts once switching is enabled. Tapping it must log the exit request and
        // bring up MainMenu.
        Table.EnableSwitchStatus = true;
        Tap("LeaveButton");
        WaitFor(() => Output.Contains("REQ REQ_ROOM_EXIT"));
        Assert.NotNull(Go("MainMenu"));

        // A second table: the first table's listeners are gone with it, and the new one follows the state.
        SceneManager.LoadScene("Game");
        Frames(2);
        // Setting the state on the new table must make the discards zone a raycast target, which
        // shows that the new table reacts to state changes.
        Now = State.DISCARD;
        Assert.True(Discards.ImageComponent.raycastTarget);
    }

    [Fact]
    public void TableB_RestackCardsPile_FliesFromLastDiscardThenRefillsThePile()
    {
        Game();
        Table.ShowDiscardsZone();
        Discard(401);
        PieceScript last = Discard(207);
        Table.SetRemainingStackedPieces(10);
        // Restacking spawns a StackedPieces object at the last discard's position, parented to
        // MainGameCanvas.
        Table.RestackCardsPile();
        StackedPieces pile = UnityEngine.Object.FindObjectOfType<StackedPieces>();
        Assert.Equal(last.transform.position, pile.transform.position);
        Assert.Same(Go("MainGameCanvas").transform, pile.transform.parent);
        // At 20 frames the pile image is still hidden. By 40 frames the flying object is
        // destroyed, the image shows again, and the remaining count sits on StackImage3.
        Frames(20);
        Assert.False(Go("StackImage0").activeSelf);
        Frames(20);
        Assert.True(pile == null);
        Assert.True(Go("StackImage0").activeSelf);
        Assert.Equal(Go("StackImage3").transform.position, Go("RemainingPieces").transform.position);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TableB_LeaveButton_GuestsGetItLowered_OthersGetItsPlaceBack(bool guest)
    {
        Game();
        RectTransform leave = Get<RectTransform>("LeaveButton");
        Vector2 start = leave.anchoredPosition;
        // Moves the button away first, so the call must set a place rather than leave it where it
        // was.
        leave.anchoredPosition = new Vector2(30f, 40f);
        if (!guest)
            LocalUserData.UserPublicProfile.uid = 7;
        Table.SetDefaultLeaveButton();
        // For a guest, x stays at the moved 30 and only y is lowered to -200. For other users, the
        // position recorded at start is restored.
        Assert.Equal(guest ? new Vector2(30f, -200f) : start, leave.anchoredPosition);
    }
}

public class TableBUndo : TableBTest
{
    /// <summary>
    /// Flattens the table into one string, so a single equality check catches any change. Per row
    /// it writes the child count, then for each piece its code@x. It adds "!" when the piece is not
    /// parented to the row content and "L" when it is not draggable, then the colour hex and Steal.
    /// After that come the discards ("h" when hidden, plus anchored x), trump visibility, state,
    /// undo count, melding phase, the three button states and every meld zone.
    /// </summary>
    static string Snapshot()
    {
        BoardManager board = Gui.BoardManager;
        string s = string.Join("|", board.BoardRows.Select(r => r.Content.childCount + ":" + string.Join(",", r.PieceList.Select(p =>
            p.PieceCode + "@" + p.transform.localPosition.x + (p.transform.parent == r.Content ? "" : "!") + (p.IsDraggable ? "" : "L") + Rgb(p.ImageComponent) + p.Steal))));
        s += " discards " + string.Join(",", Discards.ListDropPieces.Select(p => p.PieceCode + (p.gameObject.activeSelf ? "" : "h") + p.RectTransform.anchoredPosition.x));
        s += " trump " + Active("TrumpZone") + " " + Now + " undo " + Gui.GetUndoActions() + " phase " + Gui.ClientMeldingPhase;
        s += " buttons " + string.Join(",", new[] { "MeldButton", "UndoButton", "DoneButton" }.Select(Active));
        // FindObjectsOfType gives no fixed order, so zones are sorted by name to keep snapshots
        // comparable.
        foreach (MeldZoneScript zone in UnityEngine.Object.FindObjectsOfType<MeldZoneScript>().OrderBy(z => z.name))
            s += " " + zone.name + ":" + string.Join(";", zone.MeldLineList.Select(l => string.Join(",", l.Pieces.Select(p => p.PieceCode)) + "/" + l.Content.childCount));
        return s;
    }

    /// <summary>A table mid-game: two rows of tiles, three discards, the trump shown, an opponent's meld.</summary>
    static void Table6()
    {
        Game();
        Table.ShowDiscardsZone();
        Table.ShowTrumpZone();
        // The trump is 313, which later shows up on the board after the trump zone is tapped.
        Table.TrumpZone.SetTrump(313);
        Tile(110, 0, 0f); Tile(111, 0, 50f); Tile(112, 0, 100f); Tile(205, 0, 250f);
        Tile(309, 1, 0f); Tile(108, 1, 200f);
        Discard(401); Discard(207); Discard(408);
        // Gives the opponent's first meld zone one line of 105, 106 and 107, the target of the
        // steal case.
        Go("MeldZone1").GetComponent<MeldZoneScript>().PopulateMeldZone(new System.Collections.ArrayList { 105, 106, 107 });
    }

    /// <summary>
    /// First throws InvalidOperationException if no piece on that row has the code, so a missing
    /// tile fails the test there.
    /// </summary>
    static PieceScript OnRow(int row, int code) { return Gui.BoardManager.BoardRows[row].PieceList.First(p => p.PieceCode == code); }

    [Theory]
    [InlineData("UNDO_DISCARD")]
    [InlineData("UNDO_BREAK")]
    [InlineData("UNDO_TRUMP")]
    [InlineData("UNDO_MELD")]
    [InlineData("UNDO_STEAL")]
    public void TableB_Undo_PutsTheTableBackAsItWas(string kind)
    {
        Table6();
        // Only the break and steal cases run with the client already holding successful melds.
        Match.ClientHasSuccessfulMelds = kind == "UNDO_BREAK" || kind == "UNDO_STEAL";
        // Meld and steal act in DISCARD; discard, break and trump act in DRAW.
        Now = kind == "UNDO_MELD" || kind == "UNDO_STEAL" ? State.DISCARD : State.DRAW;
        Frames(1);
        // Taken after one frame so layout settles before the action.
        string before = Snapshot();
        switch (kind)
        {
            // Taps the third discard, 408, which is the newest one.
            case "UNDO_DISCARD": Engine.Tap(Discards.ListDropPieces[2].gameObject); break;
            // Taps the middle discard, 207.
            case "UNDO_BREAK": Engine.Tap(Discards.ListDropPieces[1].gameObject); break;
            case "UNDO_TRUMP": Tap("TrumpZone"); break;
            // Enters melding, then taps 111 from row 0.
            case "UNDO_MELD": Tap("MeldButton"); Engine.Tap(OnRow(0, 111).gameObject); break;
            // Drags 108 from row 1 onto the opponent's meld line.
            case "UNDO_STEAL": ReorderableList.Drag(OnRow(1, 108).gameObject, Go("MeldZone1").GetComponent<MeldZoneScript>().MeldLineList[0]); break;
        }
        Frames(2);
        // The log must name this exact undo kind, so the test confirms that the right action was
        // recorded, not just that something changed.
        Assert.Contains("Undo action added: " + kind, Output);
        Assert.NotEqual(before, Snapshot());
        Tap("UndoButton");
        Frames(2);
        // A single undo must restore every part of the snapshot exactly.
        Assert.Equal(before, Snapshot());
        if (kind == "UNDO_TRUMP")
            WaitFor(() => Output.Contains("REQ REQ_INGAME_TRUMP_GET") && Output.Contains("REQ REQ_INGAME_TRUMP_UNDO"));
    }

    [Fact]
    public void TableB_Undo_GoesNewestFirst_EachStepBackToItsState_ThenNothing()
    {
        Table6();
        Now = State.DRAW;
        // Taking the trump and then melding leaves two undo actions, newest last.
        Tap("TrumpZone");
        Tap("MeldButton");
        Engine.Tap(OnRow(0, 111).gameObject);
        Frames(1);
        Assert.Equal(State.DISCARD, Now);
        Assert.Equal(2, Gui.GetUndoActions());

        // The first undo reverts only the meld. The three tiles whose code divides to 11 (110, 111
        // and 112, since 111 / 10 = 11) are back on row 0. The taken trump 313 stays on the board,
        // and the state stays DISCARD.
        Tap("UndoButton");
        Frames(1);
        Assert.Equal(3, Gui.BoardManager.BoardRows[0].PieceList.Count(p => p.PieceCode / 10 == 11));
        Assert.Contains(Gui.BoardManager.BoardRows.SelectMany(r => r.PieceList), p => p.PieceCode == 313);
        Assert.Equal(State.DISCARD, Now);
        Assert.False(Active("TrumpZone"));

        // The second undo reverts the trump: 313 leaves the board, the state returns to DRAW, the
        // zone shows again, and the Undo button hides once nothing is left.
        Tap("UndoButton");
        Frames(1);
        Assert.DoesNotContain(Gui.BoardManager.BoardRows.SelectMany(r => r.PieceList), p => p.PieceCode == 313);
        Assert.Equal(State.DRAW, Now);
        Assert.True(Active("TrumpZone"));
        Assert.False(Active("UndoButton"));

        // An empty undo list only logs and leaves the state alone.
        Gui.UndoLastAction();
        Assert.Contains("UndoLastAction: nothing to undo", Output);
        Assert.Equal(State.DRAW, Now);
    }

    /// <summary>A board tile dropped on the discards but refused goes back to its row, at its place.</summary>
    [Theory]
    [InlineData("STR_MELDS_NO_POINTS")]
    [InlineData("STR_TUT_MELD_BROKEN")]
    public void TableB_RefusedDiscardDrop_PutsTheTileBackOnItsRow(string term)
    {
        Game();
        Table.ShowDiscardsZone();
        Tile(101, 0, 0f); Tile(102, 0, 50f); Tile(103, 0, 100f);
        PieceScript tile = Tile(409, 1, 300f);
        Discard(401); Discard(207);
        // The discards zone's ReorderableList is the drop target of the drag below.
        ReorderableList drops = Get<ReorderableList>("DiscardsZone");
        // Each branch sets up a different reason for the drop to be refused, and the banner must
        // show the translation of that reason.
        if (term == "STR_MELDS_NO_POINTS")
        {
            Now = State.DISCARD;
            Tap("MeldButton");
            Engine.Tap(OnRow(0, 102).gameObject);
        }
        else
        {
            Now = State.DRAW;
            Engine.Tap(Discards.ListDropPieces[1].gameObject);
        }
        Frames(1);
        // Tile 409 sits alone on row 1 at x 300, so its return spot can be checked exactly.
        ReorderableList.Drag(tile.gameObject, drops);
        Frames(30);
        Assert.Equal(I2.Loc.LocalizationManager.GetTranslation(term), Banner);
        // The tile must be back in all three places: as BoardParent, in the row's PieceList and
        // under the row's Content transform.
        Assert.Same(Gui.BoardManager.BoardRows[1], tile.BoardParent);
        Assert.Contains(tile, Gui.BoardManager.BoardRows[1].PieceList);
        Assert.Same(Gui.BoardManager.BoardRows[1].Content, tile.transform.parent);
        Assert.Equal(300f, tile.transform.localPosition.x);
        // No discard request may be sent for a refused drop.
        Assert.DoesNotContain("Request REQ_INGAME_DISCARD", Output);
    }
}

public class TableBAnimations : TableBTest
{
    /// <summary>
    /// The true argument includes inactive children, so idle pooled pieces are counted too.
    /// </summary>
    static PieceScript[] Pool() { return Go("_Dynamic").GetComponentsInChildren<PieceScript>(true); }

    [Fact]
    public void TableB_Animations_RunAndReturnTheirPooledObjects()
    {
        Game();
        AnimationManager am = AnimationManager.Instance;
        PieceScript source = Tile(205, 0, 0f);
        // The pool holds three pieces once the table is open.
        Assert.Equal(3, Pool().Length);
        bool done = false;
        // The animating copy takes code 205. It stays hidden at first, shows by frame 8, and by
        // frame 20 has run the callback, hidden again and stopped at the end position.
        am.StartAnimateDiscard(source, Vector3.one, Vector3.zero, new Vector3(100f, 50f, 0f), OnComplete: () => done = true);
        PieceScript flying = Pool().Single(p => p.PieceCode == 205);
        Assert.False(flying.gameObject.activeSelf);
        Frames(8);
        Assert.True(flying.gameObject.activeSelf);
        Frames(12);
        Assert.True(done);
        Assert.False(flying.gameObject.activeSelf);
        Assert.Equal(new Vector3(100f, 50f, 0f), flying.transform.position);

        // The swap reuses the returned piece: up with the owned tile, down with the exchanged one.
        done = false;
        // The swap reuses the same pooled piece. At 16 frames it still shows 205, one PIECE_HEIGHT
        // above the source; by 26 it shows 313; by 40 it is done and the pool has not grown.
        am.AnimateSwap(source, 205, 313, OnComplete: () => done = true);
        Frames(16);
        Assert.Equal(205, flying.PieceCode);
        Assert.Equal(source.transform.position.y + DataValues.PIECE_HEIGHT, flying.transform.position.y, 2);
        Frames(10);
        Assert.Equal(313, flying.PieceCode);
        Frames(14);
        Assert.True(done);
        Assert.False(flying.gameObject.activeSelf);
        Assert.Equal(3, Pool().Length);

        Sprite sprite = Overlord.SpriteData.PieceOwnerClientSprite;
        // The image is found by its sprite among the pooled images. After the animation ends it
        // hides and its sprite is cleared, so it no longer matches.
        am.AnimateImage(Vector3.zero, Vector3.one * 10f, sprite, 0);
        Image image = Go("_Dynamic").GetComponentsInChildren<Image>(true).Single(i => i.sprite == sprite);
        Frames(2);
        Assert.True(image.gameObject.activeSelf);
        Frames(30);
        Assert.False(image.gameObject.activeSelf);
        Assert.Null(image.sprite);
    }

    [Fact]
    public void TableB_Animations_ThrowingCallbackStillReturnsPiece_DelayKeepsItHidden_EmptyPoolGrows()
    {
        Game();
        AnimationManager am = AnimationManager.Instance;
        PieceScript source = Tile(205, 0, 0f);
        // Four animations from a pool of three make the pool grow to four.
        for (int i = 0; i < 4; i++)
            am.StartAnimateDiscard(source, Vector3.one, Vector3.zero, Vector3.one, OnComplete: () => throw new InvalidOperationException("late"));
        Assert.Equal(4, Pool().Length);
        // Each callback throws, yet every piece still ends inactive and back in the pool.
        Frames(20);
        Assert.All(Pool(), p => Assert.False(p.gameObject.activeSelf));
        // Taking four pieces yields four distinct ones without growing the pool; all are recycled
        // afterwards.
        PieceScript[] returned = Enumerable.Range(0, 4).Select(i => am.GetAvailableAnimatingPiece()).ToArray();
        Assert.Equal(4, returned.Distinct().Count());
        Assert.Equal(4, Pool().Length);
        foreach (PieceScript p in returned)
            am.RecyclePiece(p);

        // With the 0.5f argument the piece stays hidden through 12 frames, and exactly one shows
        // after 18.
        am.Animate(am.StartAnimateDiscard(source, Vector3.one, Vector3.zero, Vector3.one, 0.5f));
        Frames(12);
        Assert.All(Pool(), p => Assert.False(p.gameObject.activeSelf));
        Frames(6);
        Assert.Single(Pool(), p => p.gameObject.activeSelf);
    }
}

public class TableBBanner : TableBTest
{
    [Fact]
    public void TableB_Banner_GreenAndRedNoticesSlideInWithTheirText()
    {
        Game();
        RectTransform banner = Get<RectTransform>("InstructionsBanner");
        Frames(10);
        // The banner rests at -60 before any notice and slides to 0 when one shows.
        Assert.Equal(-60f, banner.localPosition.y, 3);
        Notify(DataValues.STR_TUT_WRONG_TURN);
        Frames(30);
        Assert.Equal("Wait for your turn.", Banner);
        // The green banner colour as written by Rgb.
        Assert.Equal("006000E1", Rgb(Get<Image>("InstructionsBanner")));
        Assert.Equal(0f, banner.localPosition.y, 3);
        // A red notice after a green one does not replace its text at once: the old text holds
        // through 10 frames and the new text shows by 30.
        Notify(DataValues.STR_TUT_MUST_BE_PLAYING, red: true);
        Frames(10);
        Assert.Equal("Wait for your turn.", Banner);
        Frames(20);
        Assert.Equal("You must be playing to do that.", Banner);
        Assert.Equal("E35747AF", Rgb(Get<Image>("InstructionsBanner")));
    }

    [Fact]
    public void TableB_Banner_StickyHoldsFiveSeconds_ThenShowsOnlyTheLatestQueued()
    {
        Game();
        // A sticky notice holds the banner. Of the two red notices queued behind it, only the
        // latest shows afterwards. The skipped one never logs "Term set:".
        Notify(DataValues.STR_TUT_WRONG_TURN, sticky: true);
        Frames(30);
        Notify(DataValues.STR_TUT_TOOFEW, red: true);
        Frames(15);
        Notify(DataValues.STR_TUT_MUST_BE_PLAYING, red: true);
        // After 135 frames from the start the sticky text still shows; after 45 more, the latest
        // queued notice does.
        Frames(90);
        Assert.Equal("Wait for your turn.", Banner);
        Frames(45);
        Assert.Equal("You must be playing to do that.", Banner);
        Assert.DoesNotContain("Term set: " + DataValues.STR_TUT_TOOFEW, Output);
        // Not sticky: the next notice shows at once.
        Notify(DataValues.STR_TUT_NOBREAK);
        Frames(30);
        Assert.Equal(I2.Loc.LocalizationManager.GetTranslation(DataValues.STR_TUT_NOBREAK), Banner);
    }

    /// <summary>
    /// Classes a colour by its channels. Any blue gives "other", no green gives "red", red about
    /// equal to green gives "yellow", and red under half of green gives "green". For example, (1,
    /// 1, 0) is yellow and (0, 1, 0) is green.
    /// </summary>
    static string Hue(Color c)
    {
        if (c.b > 0.01f) return "other";
        if (c.g < 0.01f) return "red";
        return Math.Abs(c.r - c.g) < 0.01f ? "yellow" : c.r < c.g / 2f ? "green" : "other";
    }

    [Theory]
    [InlineData(true, 9, "green")]
    [InlineData(true, 6, "yellow")]
    [InlineData(true, 3, "red")]
    [InlineData(false, 3, "green")]
    public void TableB_Banner_TimerFillTurnsYellowThenRed_WhenTheNoticeAllowsIt(bool colours, int seconds, string hue)
    {
        Game();
        Notify(DataValues.STR_TUT_WRONG_TURN, colours: colours);
        Frames(30);
        Timer.StartTimer(seconds + 0.5f);
        Frames(20);
        Assert.Equal(hue, Hue(Get<Image>("TimerFill").color));
    }
}

public class TableBTimer : TableBTest
{
    [Fact]
    public void TableB_Timer_ShowsTheSeconds_BarDrains_CompletionHidesIt()
    {
        Game();
        // The PERSONAL state shows only the personal view; 2.5 seconds displays as "02".
        CountdownTimersManager.Instance.TimerState = TimerStates.PERSONAL;
        Image fill = Get<Image>("TimerFill");
        Timer.StartTimer(2.5f);
        Notify(DataValues.STR_TUT_WRONG_TURN);
        Frames(1);
        Assert.True(Active("PersonalTimer"));
        Assert.False(Active("GlobalTimer"));
        Assert.Equal("02", Get<TextMeshProUGUI>("PersonalTimerSeconds").text);
        Frames(20);
        Assert.Equal(1f, fill.fillAmount);
        // After one whole second has passed and the fill has had 31 frames to ease, the bar reads
        // about 0.4 and the text "01".
        WaitFor(() => Timer.Delta == 1);
        Frames(31);
        Assert.Equal(0.4f, fill.fillAmount, 2);
        Assert.Equal("01", Get<TextMeshProUGUI>("PersonalTimerSeconds").text);
        // Once the timer stops, the bar drains to 0 and the view hides.
        WaitFor(() => !Timer.Running);
        Frames(31);
        Assert.Equal(0f, fill.fillAmount, 2);
        Assert.False(Active("PersonalTimer"));
    }

    [Theory]
    [InlineData(TimerStates.GENERAL)]
    [InlineData(TimerStates.PERSONAL)]
    [InlineData(TimerStates.NONE)]
    public void TableB_Timer_OnlyTheCurrentStateViewShows_ZeroTimeCompletesAtOnce(TimerStates state)
    {
        Game();
        CountdownTimersManager timers = CountdownTimersManager.Instance;
        timers.TimerState = state;
        Timer.StartTimer(12.5f);
        Frames(1);
        // Only the view matching the state shows; NONE shows neither and has no seconds text to
        // check.
        Assert.Equal(state == TimerStates.GENERAL, Active("GlobalTimer"));
        Assert.Equal(state == TimerStates.PERSONAL, Active("PersonalTimer"));
        if (state != TimerStates.NONE)
            Assert.Equal("12", timers.CurrentTimer.SecondsDisplay.text);
        // Switching state hides both views until the timer is started again.
        timers.TimerState = state == TimerStates.GENERAL ? TimerStates.PERSONAL : TimerStates.GENERAL;
        Assert.False(Active("GlobalTimer") || Active("PersonalTimer"));
        Timer.StartTimer(11.5f);
        Frames(1);
        Assert.True(timers.CurrentTimer.gameObject.activeSelf);
        // Starting at 11.5 and subtracting 5 seconds of loading time leaves Delta at 6.
        Timer.SubtractLoadingTime(5f);
        Frames(1);
        Assert.Equal(6, Timer.Delta);
        // A zero time completes at once, with no frame stepped: no view shows and the timer is not
        // running.
        Timer.StartTimer(0f);
        Assert.False(Active("GlobalTimer") || Active("PersonalTimer") || Timer.Running);
    }
}

public class TableBChatAndBoard : TableBTest
{
    [Fact]
    public void TableB_ChatBubble_ShowsAMessage_TapOpensAndClosesChat_ThenHides()
    {
        Game();
        ChatBubble bubble = Get<ChatBubble>("ChatBubble");
        bubble.UpdateMessage("Hello table");
        Frames(2);
        Assert.True(Active("ChatBubble"));
        Assert.Equal("Hello table", Get<TextMeshProUGUI>("ChatBubbleText").text);
        // A second message that arrives while the bubble shows is dropped, and Message keeps the
        // first.
        bubble.UpdateMessage("dropped while shown");
        Frames(2);
        Assert.Equal("Hello table", bubble.Message);

        // Tapping the bubble slides the chat panel up to y 0 within 12 frames; a second tap closes
        // it.
        Tap("ChatBubble");
        Frames(12);
        Assert.True(Active("ChatPanel"));
        Assert.Equal(0f, Get<RectTransform>("ChatPanel").localPosition.y, 3);
        Tap("ChatBubble");
        Frames(12);
        Assert.False(Active("ChatPanel"));
        // A message that comes while the bubble fades out stays its full time.
        Frames(70);
        bubble.UpdateMessage("During the fade");
        Frames(15);
        Assert.True(Active("ChatBubble"));
        Assert.Equal("During the fade", bubble.Message);
        Frames(120);
        Assert.False(Active("ChatBubble"));
    }

    [Theory]
    [InlineData(15, ContentSizeFitter.FitMode.PreferredSize, ContentSizeFitter.FitMode.PreferredSize)]
    [InlineData(16, ContentSizeFitter.FitMode.Unconstrained, ContentSizeFitter.FitMode.PreferredSize)]
    [InlineData(48, ContentSizeFitter.FitMode.Unconstrained, ContentSizeFitter.FitMode.Unconstrained)]
    public void TableB_ChatBubble_SizesByLength(int length, ContentSizeFitter.FitMode horizontal, ContentSizeFitter.FitMode vertical)
    {
        Game();
        Get<ChatBubble>("ChatBubble").UpdateMessage(new string('a', length));
        Frames(2);
        ContentSizeFitter fitter = Get<ContentSizeFitter>("ChatBubbleText");
        RectTransform text = Get<RectTransform>("ChatBubbleText");
        Assert.Equal(horizontal, fitter.horizontalFit);
        Assert.Equal(vertical, fitter.verticalFit);
        if (length >= 16)
            Assert.Equal(215f, text.sizeDelta.x);
        if (length >= 48)
            Assert.Equal(140f, text.sizeDelta.y);
    }

    /// <summary>
    /// Maps the z angle to whole degrees in 0..359. For example, -180 gives 180, and 359.6 rounds
    /// to 360, which gives 0.
    /// </summary>
    static double Turn(Transform t) { return Math.Round((t.eulerAngles.z % 360f + 360f) % 360f) % 360; }

    [Fact]
    public void TableB_ExpandButton_TapExpandsThenShrinksTheBoard_TurningTheArrow()
    {
        Game();
        RectTransform board = Get<RectTransform>("Board");
        Transform arrow = Go("ExpandArrow").transform;
        // The first tap moves the board to -200 and turns the arrow to 180; the second returns it
        // to -280 and 0.
        Tap("ExpandBoardButton");
        Frames(12);
        Assert.Equal(-200f, board.anchoredPosition.y, 2);
        Assert.Equal(180, Turn(arrow));
        Tap("ExpandBoardButton");
        Frames(12);
        Assert.Equal(-280f, board.anchoredPosition.y, 2);
        Assert.Equal(0, Turn(arrow));
        // Shrinking a board that is already shrunk leaves it at -280.
        Gui.ShrinkBoard();
        Frames(12);
        Assert.Equal(-280f, board.anchoredPosition.y, 2);
    }

    [Fact]
    public void TableB_ExpandButton_FastTapsKeepTheBoardsRestingPlace()
    {
        Game();
        RectTransform board = Get<RectTransform>("Board");
        // The last three taps come 3 frames apart, before each move can finish. After four taps
        // the board still comes to rest at the shrunk -280.
        Tap("ExpandBoardButton");
        Frames(12);
        Tap("ExpandBoardButton");
        Frames(3);
        Tap("ExpandBoardButton");
        Frames(3);
        Tap("ExpandBoardButton");
        Frames(12);
        Assert.Equal(-280f, board.anchoredPosition.y, 2);
    }
}
