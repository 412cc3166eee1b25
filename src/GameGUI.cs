using System;
using System.Collections;
using System.Collections.Generic;
using com.renredex.goxlib.model.rummymeld;
using DG.Tweening;
using RektTransform;
using UnityEngine;
using UnityEngine.UI.Extensions;

/// <summary>
/// The Game scene's controller for the client's own turn. It holds the tile in the hand, the board
/// expand state and the melding phase, sends the turn's requests, and keeps the turn's local
/// actions (discard chains taken, the trump tile taken, pending melds, tiles laid on table melds)
/// as a stack of UndoObjects. Those actions reach the server with the discard, which ends the turn.
/// </summary>
public class GameGUI : MonoBehaviour
{
    /// <summary>
    /// Terms of the red notices for a refused discard: the first melds fall short (one term per
    /// BoardManager.MeldsError) or a tile taken from the discards is not melded yet.
    /// </summary>
    private const string STR_MELDS_ERROR_PREFIX = "STR_";
    private const string STR_TUT_MELD_BROKEN = "STR_TUT_MELD_BROKEN";

    private const float BoardAnimTime = 0.3f;

    private static GameGUI _instance;

    /// <summary>The client's own meld zone, where its pending melds are shown.</summary>
    public MeldZoneScript ClientMeldZone;

    public ChatScreen ChatScreen;

    private BoardManager _boardManager;
    private TableManager _tableManager;

    private PieceScript _grabbedPiece;
    private Vector3 _grabbedPiecePosition;
    private bool _clientMeldingPhase;

    private bool _boardExpanded;
    private Vector2 _boardRestingPosition;

    private readonly List<UndoObject> _undoActions = new List<UndoObject>();
    private int _undoIdCounter;
    private readonly List<BoardRow> _watchedRows = new List<BoardRow>();

    public static GameGUI Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<GameGUI>();
            return _instance;
        }
        set { _instance = value; }
    }

    public BoardManager BoardManager
    {
        get
        {
            if (_boardManager == null)
                _boardManager = FindObjectOfType<BoardManager>();
            return _boardManager;
        }
        set { _boardManager = value; }
    }

    public TableManager TableManager
    {
        get
        {
            if (_tableManager == null)
                _tableManager = FindObjectOfType<TableManager>();
            return _tableManager;
        }
        set { _tableManager = value; }
    }

    /// <summary>The board tile being dragged, or null; buttons ignore taps while one is held.</summary>
    public PieceScript GrabbedPiece
    {
        get { return _grabbedPiece; }
    }

    /// <summary>
    /// True from the Meld button until Done, the last undo or the discard: the board's melds are
    /// coloured and a tap on a valid one makes it a pending meld.
    /// </summary>
    public bool ClientMeldingPhase
    {
        get { return _clientMeldingPhase; }
        set
        {
            _clientMeldingPhase = value;
            Log("ClientMeldingPhase: " + _clientMeldingPhase);
        }
    }

    private MatchData MatchData
    {
        get { return Overlord.Instance != null ? Overlord.Instance.MatchData : null; }
    }

    private void Awake()
    {
        EventManager.AddEventListener(EventManager.RESET_PIECE_COLOR, OnResetPieceColor);
        EventManager.AddEventListener(EventManager.RESET_GRABBEDPIECE, OnResetGrabbedPiece);
    }

    private void Start()
    {
        WatchBoardRows();
    }

    private void OnDestroy()
    {
        EventManager.RemoveEventListener(EventManager.RESET_PIECE_COLOR, OnResetPieceColor);
        EventManager.RemoveEventListener(EventManager.RESET_GRABBEDPIECE, OnResetGrabbedPiece);
        if (_instance == this)
            _instance = null;
    }

    #region Hand and board

    /// <summary>
    /// BoardManager sets the tile when a board drag starts and clears it on the drop. While a tile
    /// is held the meld zones take drops.
    /// </summary>
    public void SetGrabbedPiece(PieceScript piece)
    {
        _grabbedPiece = piece;
        if (piece != null)
            _grabbedPiecePosition = piece.transform.localPosition;
        LocalEventDispatcher.DispatchEvent_ToggleCanvasGroups(piece != null);
    }

    public int GetBoardNoOfPieces()
    {
        return BoardManager.PiecesCount;
    }

    public RectTransform GetBoardRectTransform()
    {
        return BoardManager.BoardTransform;
    }

    /// <summary>The expand button: an expanded board shrinks back, a resting one expands.</summary>
    public void DragExpandShrink()
    {
        if (_boardExpanded)
            ShrinkBoard();
        else
            ExpandBoard();
    }

    /// <summary>Brings an expanded board back to its resting place, arrow up; else nothing.</summary>
    public void ShrinkBoard()
    {
        if (!_boardExpanded)
            return;
        _boardExpanded = false;
        RectTransform board = GetBoardRectTransform();
        board.DOKill();
        board.DOAnchorPosY(_boardRestingPosition.y, BoardAnimTime).SetEase(Ease.InOutQuint);
        if (BoardManager.ExpandBoardButton != null)
            BoardManager.ExpandBoardButton.RotateUpward();
    }

    /// <summary>
    /// The expanded board rises by half its height over the table zones, arrow down; shrinking
    /// returns it to the resting place it had before.
    /// </summary>
    private void ExpandBoard()
    {
        RectTransform board = GetBoardRectTransform();
        // A shrink still under way keeps the resting place it is heading for.
        if (board.DOKill() == 0)
            _boardRestingPosition = board.anchoredPosition;
        _boardExpanded = true;
        board.DOAnchorPosY(_boardRestingPosition.y + board.GetHeight() / 2f, BoardAnimTime).SetEase(Ease.InOutQuint);
        if (BoardManager.ExpandBoardButton != null)
            BoardManager.ExpandBoardButton.RotateDownward();
    }

    #endregion

    #region Client status

    /// <summary>The client has a seat at this table.</summary>
    public bool ConfirmClientAtTable()
    {
        return MatchData != null && MatchData.ClientPlayer != null;
    }

    /// <summary>The client's seat takes part in the current game.</summary>
    public bool ConfirmClientUserIsPlaying()
    {
        return ConfirmClientAtTable() && MatchData.ClientPlayer.is_active;
    }

    /// <summary>The turn belongs to the client's seat.</summary>
    public bool ConfirmClientTurn()
    {
        return ConfirmClientUserIsPlaying() && MatchData.Turn == MatchData.ClientPlayer.screen_index;
    }

    #endregion

    #region Melding

    /// <summary>
    /// The Meld button: colours the board's melds (valid green and tappable, invalid red), enters
    /// the melding phase and swaps the Meld button for Done. A first meld that falls short is told
    /// with a red notice, but its melds are still shown.
    /// </summary>
    public void ReadyBoardForMelding()
    {
        if (!CanActInState(InGameStateHandler.InGameState.DISCARD, InGameStateHandler.InGameState.MELD))
            return;
        if (MatchData == null || !MatchData.CanMeld)
        {
            NotifyRed(DataValues.STR_TUT_CAN_MELD);
            return;
        }

        ClientMeldingPhase = true;
        BoardStatus status = ColorBoardMelds();
        MeldOptions meldOptions = TableManager.MeldOptions;
        meldOptions.MeldButtonTextPair.Hide();
        meldOptions.DoneMeldButtonTextPair.Show();

        if (!MatchData.ClientHasSuccessfulMelds && status.MeldsError != BoardManager.MeldsError.MELDS_OK)
            NotifyRed(STR_MELDS_ERROR_PREFIX + status.MeldsError);
    }

    /// <summary>
    /// A tap on a valid board meld in the melding phase. BoardManager has already taken its tiles
    /// out of their rows; they move to a temporary line in the client's meld zone as a pending meld,
    /// which the discard sends. Anything refused puts the tiles back in their rows.
    /// </summary>
    public void AddMeldGroup(List<PieceScript> meld)
    {
        if (meld == null || meld.Count == 0)
            return;
        Log("AddMeldGroup: " + Util.LogArrayCardNumberAndColor(meld));

        List<PieceScript> pieces = new List<PieceScript>(meld);
        if (!ClientMeldingPhase || ClientMeldZone == null || MatchData == null || !MatchData.CanMeld
            || !CanActInState(InGameStateHandler.InGameState.DISCARD, InGameStateHandler.InGameState.MELD)
            || !Util.EvaluateMeld(pieces))
        {
            Log("Meld refused, tiles go back to their rows");
            for (int i = 0; i < pieces.Count; i++)
            {
                if (pieces[i].BoardParent != null)
                    pieces[i].BoardParent.AddPieceToRow(pieces[i]);
            }
            return;
        }

        UndoObject undo = CreateUndo(UndoObject.UndoType.UNDO_MELD);
        undo.Meld = pieces;
        undo.BoardPieceMoves = new List<BoardPieceMove>();

        MeldLine line = ClientMeldZone.PopulateMeldZone(new ArrayList());
        line.IsTemp = true;
        undo.TempMeldLine = line;

        for (int i = 0; i < pieces.Count; i++)
        {
            PieceScript piece = pieces[i];
            undo.BoardPieceMoves.Add(new BoardPieceMove
            {
                Piece = piece,
                BoardParent = piece.BoardParent,
                PiecePosition = piece.transform.localPosition
            });
            piece.MeldGroup = null;
            piece.OnMeldClick = null;
            piece.transform.SetParent(line.Content);
            piece.transform.localScale = Vector3.one;
            piece.transform.SetAsLastSibling();
            piece.BoardParent = null;
            piece.MeldLineParent = line;
            piece.SetFontSize(DataValues.FONT_SIZE_MELD_PIECE);
            // Pending tiles show see-through until the discard lays them down for good.
            piece.SetColorTransparent();
            piece.IsDraggable = false;
            line.Pieces.Add(piece);
        }
        line.Resize();
        ClientMeldZone.ResizeContainer();

        undo.UndoAction = UndoMeld;
        PushUndo(undo);
    }

    private void UndoMeld(UndoObject undo)
    {
        for (int i = 0; i < undo.BoardPieceMoves.Count; i++)
        {
            BoardPieceMove move = undo.BoardPieceMoves[i];
            if (undo.TempMeldLine != null)
                undo.TempMeldLine.RemovePiece(move.Piece);
            PutBackOnBoard(move);
        }
        if (undo.TempMeldLine != null && ClientMeldZone != null)
        {
            ClientMeldZone.RemoveMeldLine(undo.TempMeldLine);
            if (ClientMeldZone.GetMeldsCount() == 0)
                ClientMeldZone.Hide();
        }
    }

    /// <summary>
    /// Colours the board's melds afresh (see BoardManager.ColorMelds) and gives back the board
    /// status, with the pending melds and the tile taken from the discards.
    /// </summary>
    private BoardStatus ColorBoardMelds()
    {
        ResetBoardPieces();
        BoardStatus status = new BoardStatus
        {
            PendingMelds = GetPendingMelds(),
            BrokenPiece = GetBrokenPiece()
        };
        BoardManager.UpdateBoardStatus(status);
        BoardManager.ColorMelds(status.BoardMeldGroupsList);
        return status;
    }

    /// <summary>White, draggable board tiles that no tap melds.</summary>
    private void ResetBoardPieces()
    {
        BoardManager.ResetBoardColor();
        for (int i = 0; i < BoardManager.BoardRows.Count; i++)
        {
            List<PieceScript> row = BoardManager.BoardRows[i].PieceList;
            for (int j = 0; j < row.Count; j++)
            {
                row[j].MeldGroup = null;
                row[j].OnMeldClick = null;
            }
        }
    }

    private List<List<PieceScript>> GetPendingMelds()
    {
        List<List<PieceScript>> melds = new List<List<PieceScript>>();
        for (int i = 0; i < _undoActions.Count; i++)
        {
            if (_undoActions[i].Type == UndoObject.UndoType.UNDO_MELD)
                melds.Add(_undoActions[i].Meld);
        }
        return melds;
    }

    /// <summary>The tile of this turn's discard chain that must be melded, or null.</summary>
    private PieceScript GetBrokenPiece()
    {
        for (int i = 0; i < _undoActions.Count; i++)
        {
            if (_undoActions[i].Type == UndoObject.UndoType.UNDO_BREAK || _undoActions[i].Type == UndoObject.UndoType.UNDO_DISCARD)
                return _undoActions[i].BreakPrimaryPiece;
        }
        return null;
    }

    private void OnResetPieceColor(object arg0)
    {
        ResetBoardPieces();
    }

    #endregion

    #region Discards chain and trump

    /// <summary>
    /// Takes a chain of discards (the tapped tile first, then every later one) onto the board as a
    /// draw. The discards hide until the turn ends or the take is undone; their board copies lie
    /// together in the emptiest row. The tapped tile is the broken one: it must be melded before
    /// the discard. One tile is a take of the newest discard (UNDO_DISCARD), more are a chain
    /// (UNDO_BREAK).
    /// </summary>
    public void BreakDiscardedPiecesChain(List<PieceScript> chain)
    {
        if (chain == null || chain.Count == 0)
            return;
        if (!CanActInState(InGameStateHandler.InGameState.DRAW))
            return;
        DiscardsZone discardsZone = TableManager.DiscardsZone;
        for (int i = 0; i < chain.Count; i++)
        {
            if (chain[i] == null || !discardsZone.ListDropPieces.Contains(chain[i]))
            {
                Log("BreakDiscardedPiecesChain: the chain is not in the discards");
                return;
            }
        }
        Log("BreakDiscardedPiecesChain: " + Util.LogArrayCardNumberAndColor(chain));

        UndoObject undo = CreateUndo(chain.Count == 1 ? UndoObject.UndoType.UNDO_DISCARD : UndoObject.UndoType.UNDO_BREAK);
        undo.Pickups = new List<PieceScript>(chain);
        List<int> codes = new List<int>();
        for (int i = 0; i < chain.Count; i++)
        {
            codes.Add(chain[i].PieceCode);
            discardsZone.ListDropPieces.Remove(chain[i]);
            chain[i].Hide();
        }
        undo.PickupsBoardDuplicates = PlaceNewPiecesOnBoard(codes);
        undo.BreakPrimaryPiece = undo.PickupsBoardDuplicates[0];
        undo.BreakPrimaryPiece.WasBroken = true;
        if (chain.Count == 1)
            undo.DiscardPiece = chain[0];
        undo.UndoAction = UndoBreak;
        PushUndo(undo);

        SetInGameState(InGameStateHandler.InGameState.DISCARD);
    }

    private void UndoBreak(UndoObject undo)
    {
        RemoveBoardCopies(undo.PickupsBoardDuplicates);
        DiscardsZone discardsZone = TableManager.DiscardsZone;
        for (int i = 0; i < undo.Pickups.Count; i++)
        {
            undo.Pickups[i].Show();
            discardsZone.AddPiece(undo.Pickups[i]);
        }
    }

    /// <summary>
    /// The trump zone: in the draw the client may take the face-up trump tile instead of a new
    /// one. The server hears of it at once (REQ_INGAME_TRUMP_GET); the tile goes to the board and
    /// the zone hides until an undo gives it back (REQ_INGAME_TRUMP_UNDO).
    /// </summary>
    public void SendRequestPickUpTrump()
    {
        if (GrabbedPiece != null)
            return;
        if (!CanActInState(InGameStateHandler.InGameState.DRAW))
            return;
        TrumpZone trumpZone = TableManager.TrumpZone;
        int trumpCode = trumpZone.GetTrumpPieceCode();
        if (trumpCode == 0)
        {
            Log("SendRequestPickUpTrump: no trump on the table");
            return;
        }

        Overlord.Instance.SendExtensionRequest(CReqdataIngameTrumpGet.COMMAND_NAME, new CReqdataIngameTrumpGet().Pack());

        UndoObject undo = CreateUndo(UndoObject.UndoType.UNDO_TRUMP);
        undo.Pickups = new List<PieceScript> { trumpZone.TrumpGamePiece };
        undo.PickupsBoardDuplicates = PlaceNewPiecesOnBoard(new List<int> { trumpCode });
        undo.UndoAction = UndoTrump;
        trumpZone.Hide();
        PushUndo(undo);

        SetInGameState(InGameStateHandler.InGameState.DISCARD);
    }

    private void UndoTrump(UndoObject undo)
    {
        RemoveBoardCopies(undo.PickupsBoardDuplicates);
        TableManager.TrumpZone.Show();
        Overlord.Instance.SendExtensionRequest(CReqdataIngameTrumpUndo.COMMAND_NAME, new CReqdataIngameTrumpUndo().Pack());
    }

    /// <summary>The draw pile: in the draw the client asks the server for a new tile.</summary>
    public void SendRequestPickUpNew()
    {
        if (GrabbedPiece != null)
            return;
        if (!CanActInState(InGameStateHandler.InGameState.DRAW))
            return;
        Overlord.Instance.SendExtensionRequest(CReqdataIngamePickupNew.COMMAND_NAME, new CReqdataIngamePickupNew().Pack());
    }

    /// <summary>
    /// New board tiles for the given codes, side by side (one group) in the row with the fewest
    /// tiles, two tile widths right of its last tile so they stay apart from its groups.
    /// </summary>
    private List<PieceScript> PlaceNewPiecesOnBoard(List<int> codes)
    {
        BoardRow row = BoardManager.BoardRows[0];
        for (int i = 1; i < BoardManager.BoardRows.Count; i++)
        {
            if (BoardManager.BoardRows[i].PieceList.Count < row.PieceList.Count)
                row = BoardManager.BoardRows[i];
        }

        List<PieceScript> pieces = new List<PieceScript>();
        float x = 0f;
        bool first = true;
        for (int i = 0; i < codes.Count; i++)
        {
            PieceScript piece = Instantiate(Overlord.PrefabData.PiecePrefab).GetComponent<PieceScript>();
            piece.PieceCode = codes[i];
            float width = Util.GetPieceWidth(piece);
            if (first)
            {
                first = false;
                for (int j = 0; j < row.PieceList.Count; j++)
                {
                    if (row.PieceList[j] != null)
                        x = Mathf.Max(x, row.PieceList[j].transform.localPosition.x + 2f * width);
                }
            }
            BoardManager.AddPieceToBoard(piece, row, new Vector2(x, 0f));
            piece.IsDraggable = true;
            pieces.Add(piece);
            x += width;
        }
        return pieces;
    }

    private void RemoveBoardCopies(List<PieceScript> copies)
    {
        if (copies == null)
            return;
        for (int i = 0; i < copies.Count; i++)
        {
            PieceScript piece = copies[i];
            if (piece == null)
                continue;
            if (piece.BoardParent != null)
            {
                piece.BoardParent.RemovePieceFromList(piece);
                piece.BoardParent.DestroyPiece(piece);
            }
            else
            {
                Destroy(piece.gameObject);
            }
        }
    }

    #endregion

    #region Steal

    private void WatchBoardRows()
    {
        if (BoardManager == null)
            return;
        for (int i = 0; i < BoardManager.BoardRows.Count; i++)
        {
            BoardRow row = BoardManager.BoardRows[i];
            if (row != null && !_watchedRows.Contains(row))
            {
                row.OnElementRemoved.AddListener(OnBoardPieceLeftRow);
                _watchedRows.Add(row);
            }
        }
    }

    /// <summary>
    /// A board tile dragged out of its row. Onto a table meld it is a steal: the tile joins that
    /// meld with the client's badge when the client has melded before, it is the client's discard
    /// phase and the meld stays valid; anything else puts it back.
    /// </summary>
    private void OnBoardPieceLeftRow(ReorderableList.ReorderableListEventStruct args)
    {
        PieceScript piece = args.PieceScript;
        Vector3 fromPosition = piece == _grabbedPiece ? _grabbedPiecePosition : (piece != null ? piece.transform.localPosition : Vector3.zero);
        SetGrabbedPiece(null);
        MeldLine line = args.ToList as MeldLine;
        BoardRow fromRow = args.FromList as BoardRow;
        BoardPieceMove move = new BoardPieceMove { Piece = piece, BoardParent = fromRow, PiecePosition = fromPosition };
        // A refused drop elsewhere (the discards) leaves the tile's row unchanged: it goes back there.
        if (line == null && piece != null && fromRow != null && piece.BoardParent == fromRow)
            PutBackOnBoard(move);
        if (piece == null || line == null || fromRow == null)
            return;

        MeldZoneScript zone = FindMeldZoneOf(line);

        List<PieceScript> trial = new List<PieceScript>(line.Pieces);
        Util.BubbleSort(trial);
        bool allowed = zone != null && !line.IsTemp && MatchData != null && MatchData.ClientHasSuccessfulMelds
                       && InGameStateHandler.CurrentInGameState == InGameStateHandler.InGameState.DISCARD
                       && ConfirmClientTurn() && Util.EvaluateMeld(trial);
        if (!allowed)
        {
            Log("Steal refused: " + Util.LogCardNumberAndColor(piece.PieceCode) + " goes back to the board");
            line.RemovePiece(piece);
            line.Resize();
            PutBackOnBoard(move);
            return;
        }

        // The tile takes the meld's end it belongs to: first in the ordered meld is the front.
        Util.BubbleSort(line.Pieces);
        int direction = line.Pieces.IndexOf(piece) == 0 ? -1 : 1;
        if (direction < 0)
            piece.transform.SetAsFirstSibling();
        else
            piece.transform.SetAsLastSibling();
        piece.BoardParent = null;
        piece.MeldLineParent = line;
        piece.MeldGroup = null;
        piece.OnMeldClick = null;
        piece.SetFontSize(DataValues.FONT_SIZE_MELD_PIECE);
        piece.IsDraggable = false;
        piece.Steal = PieceScript.StealType.CLIENT;
        line.Resize();

        UndoObject undo = CreateUndo(UndoObject.UndoType.UNDO_STEAL);
        undo.BoardPieceMoves = new List<BoardPieceMove> { move };
        undo.Steal = new CStealS
        {
            card = piece.PieceCode,
            player_index = line.UserHolder != null ? line.UserHolder.ScreenIndex : (zone.UserHolder != null ? zone.UserHolder.ScreenIndex : 0),
            meld_index = zone.MeldLineList.IndexOf(line),
            meld_direction = direction
        };
        undo.TempMeldLine = line;
        undo.UndoAction = UndoSteal;
        PushUndo(undo);
    }

    private void UndoSteal(UndoObject undo)
    {
        BoardPieceMove move = undo.BoardPieceMoves[0];
        move.Piece.Steal = PieceScript.StealType.NONE;
        if (undo.TempMeldLine != null)
        {
            undo.TempMeldLine.RemovePiece(move.Piece);
            undo.TempMeldLine.Resize();
        }
        PutBackOnBoard(move);
    }

    private static MeldZoneScript FindMeldZoneOf(MeldLine line)
    {
        MeldZoneScript[] zones = FindObjectsOfType<MeldZoneScript>();
        for (int i = 0; i < zones.Length; i++)
        {
            if (zones[i].MeldLineList != null && zones[i].MeldLineList.Contains(line))
                return zones[i];
        }
        return null;
    }

    #endregion

    #region Undo

    public int GetUndoActions()
    {
        return _undoActions.Count;
    }

    /// <summary>
    /// Undoes the newest action of the turn: its tiles, discards and trump go back, then the game
    /// state it was taken in. In the melding phase the board's melds are coloured again.
    /// </summary>
    public void UndoLastAction()
    {
        if (_undoActions.Count == 0)
        {
            Log("UndoLastAction: nothing to undo");
            return;
        }
        UndoObject undo = _undoActions[_undoActions.Count - 1];
        _undoActions.RemoveAt(_undoActions.Count - 1);
        Log("UndoLastAction: " + undo.ID);
        if (undo.UndoAction != null)
            undo.UndoAction(undo);
        RaiseUndoCountChange();

        SetInGameState(undo.GameState);
        if (ClientMeldingPhase)
            ColorBoardMelds();
    }

    private UndoObject CreateUndo(UndoObject.UndoType type)
    {
        _undoIdCounter++;
        return new UndoObject
        {
            Type = type,
            ID = type + "_" + _undoIdCounter,
            GameState = InGameStateHandler.CurrentInGameState
        };
    }

    private void PushUndo(UndoObject undo)
    {
        Log("Undo action added: " + undo.ID);
        _undoActions.Add(undo);
        RaiseUndoCountChange();
    }

    private void RaiseUndoCountChange()
    {
        LocalEventDispatcher.DispatchEvent_UndoActionsCountChange(_undoActions.Count);
    }

    /// <summary>A tile back in the board row and place it had, plain and draggable again.</summary>
    private void PutBackOnBoard(BoardPieceMove move)
    {
        PieceScript piece = move.Piece;
        piece.MeldLineParent = null;
        piece.SetFontSize(DataValues.FONT_SIZE_DEFAULT_PIECE);
        piece.ImageComponent.raycastTarget = true;
        BoardManager.AddPieceToBoard(piece, move.BoardParent, move.PiecePosition);
        piece.ResetColorPiece();
    }

    #endregion

    #region Discard

    /// <summary>
    /// A board tile dropped on the discards ends the turn. It needs the client's turn in the
    /// DISCARD state; a tile taken from the discards must be in a pending meld, and a client that
    /// has not melded yet must reach the first-meld rule (BoardManager.MeldsError) with its pending
    /// melds. The request carries the tile with the turn's pickups, melds and steals; then the tile
    /// joins the discards, the turn's actions become final and the client goes IDLE.
    /// </summary>
    public void SendRequestDiscard(PieceScript pieceScript)
    {
        SetGrabbedPiece(null);
        if (pieceScript == null)
            return;
        if (!CanActInState(InGameStateHandler.InGameState.DISCARD))
            return;
        if (pieceScript.BoardParent == null || !pieceScript.BoardParent.PieceList.Contains(pieceScript))
        {
            Log("SendRequestDiscard: only a board tile can be discarded");
            return;
        }

        List<List<PieceScript>> pendingMelds = GetPendingMelds();
        PieceScript brokenPiece = GetBrokenPiece();
        if (brokenPiece != null && !IsInMelds(brokenPiece, pendingMelds))
        {
            NotifyRed(STR_TUT_MELD_BROKEN);
            return;
        }
        bool hasMelded = MatchData != null && MatchData.ClientHasSuccessfulMelds;
        if (!hasMelded && pendingMelds.Count > 0)
        {
            BoardManager.MeldsError error = EvaluateFirstMelds(pendingMelds);
            if (error != BoardManager.MeldsError.MELDS_OK)
            {
                NotifyRed(STR_MELDS_ERROR_PREFIX + error);
                return;
            }
        }

        CReqdataIngameDiscard request = BuildDiscardRequest(pieceScript.PieceCode);
        Log("SendRequestDiscard: " + Util.LogCardNumberAndColor(pieceScript.PieceCode, true));
        Overlord.Instance.SendExtensionRequest(CReqdataIngameDiscard.COMMAND_NAME, request.Pack());

        pieceScript.BoardParent.RemovePieceFromList(pieceScript);
        pieceScript.BoardParent = null;
        pieceScript.ResetColorPiece();
        TableManager.DiscardsZone.AddPiece(pieceScript);

        CommitTurn(pendingMelds.Count > 0);
    }

    private CReqdataIngameDiscard BuildDiscardRequest(int cardCode)
    {
        CReqdataIngameDiscard request = new CReqdataIngameDiscard
        {
            card_code = cardCode,
            pickups = new ArrayList(),
            melds = new ArrayList(),
            stolen = new ArrayList()
        };
        for (int i = 0; i < _undoActions.Count; i++)
        {
            UndoObject undo = _undoActions[i];
            switch (undo.Type)
            {
                case UndoObject.UndoType.UNDO_BREAK:
                case UndoObject.UndoType.UNDO_DISCARD:
                    for (int j = 0; j < undo.Pickups.Count; j++)
                        request.pickups.Add(undo.Pickups[j].PieceCode);
                    break;
                case UndoObject.UndoType.UNDO_MELD:
                    ArrayList meld = new ArrayList();
                    for (int j = 0; j < undo.Meld.Count; j++)
                        meld.Add(undo.Meld[j].PieceCode);
                    request.melds.Add(meld);
                    break;
                case UndoObject.UndoType.UNDO_STEAL:
                    request.stolen.Add(undo.Steal);
                    break;
            }
        }
        return request;
    }

    /// <summary>
    /// The turn's actions become final: taken discards go for good, pending melds become plain
    /// table melds, the undo stack empties, the broken tile is released and the client goes IDLE.
    /// </summary>
    private void CommitTurn(bool melded)
    {
        for (int i = 0; i < _undoActions.Count; i++)
        {
            UndoObject undo = _undoActions[i];
            switch (undo.Type)
            {
                case UndoObject.UndoType.UNDO_BREAK:
                case UndoObject.UndoType.UNDO_DISCARD:
                    for (int j = 0; j < undo.Pickups.Count; j++)
                    {
                        if (undo.Pickups[j] != null)
                            Destroy(undo.Pickups[j].gameObject);
                    }
                    break;
                case UndoObject.UndoType.UNDO_MELD:
                    if (undo.TempMeldLine != null)
                        undo.TempMeldLine.IsTemp = false;
                    for (int j = 0; j < undo.Meld.Count; j++)
                        undo.Meld[j].ImageComponent.color = Color.white;
                    break;
            }
        }
        _undoActions.Clear();
        RaiseUndoCountChange();

        if (melded && MatchData != null)
            MatchData.ClientHasSuccessfulMelds = true;
        LocalEventDispatcher.DispatchEvent_ResetBrokenStatus();
        ClientMeldingPhase = false;
        LocalEventDispatcher.DispatchEvent_ResetPieceColor(null);
        SetInGameState(InGameStateHandler.InGameState.IDLE);
    }

    /// <summary>The first-meld rule of BoardManager.EvaluateMeldsData, over the pending melds.</summary>
    private BoardManager.MeldsError EvaluateFirstMelds(List<List<PieceScript>> melds)
    {
        int points = 0;
        int runs = 0;
        for (int i = 0; i < melds.Count; i++)
        {
            points += Util.GetMeldPoints(melds[i]);
            runs += Util.EvaluateMeldRun(melds[i]) ? 1 : 0;
        }
        return BoardManager.EvaluateMeldsData(melds.Count, points, runs);
    }

    private static bool IsInMelds(PieceScript piece, List<List<PieceScript>> melds)
    {
        for (int i = 0; i < melds.Count; i++)
        {
            if (melds[i].Contains(piece))
                return true;
        }
        return false;
    }

    #endregion

    #region Chat

    /// <summary>A tap on a chat bubble opens the chat panel, or closes it when open.</summary>
    public void ChatButtonAction()
    {
        if (ChatScreen == null)
            ChatScreen = FindObjectOfType<ChatScreen>();
        if (ChatScreen == null)
        {
            Log("ChatButtonAction: no chat panel in the scene");
            return;
        }
        if (ChatScreen.IsOpen)
            ChatScreen.ExitViewport();
        else
            ChatScreen.EnterViewport();
    }

    #endregion

    #region Helpers

    /// <summary>
    /// True when the client's state is one of the allowed ones. Otherwise a red notice says why:
    /// IDLE is not the client's turn (or the client is not playing), DRAW must draw first, and
    /// DISCARD or MELD has already drawn (discard or undo).
    /// </summary>
    private bool CanActInState(params InGameStateHandler.InGameState[] allowed)
    {
        InGameStateHandler.InGameState state = InGameStateHandler.CurrentInGameState;
        if (Array.IndexOf(allowed, state) >= 0)
            return true;
        Log("Not allowed in state " + state);
        switch (state)
        {
            case InGameStateHandler.InGameState.IDLE:
                if (ConfirmClientAtTable() && ConfirmClientUserIsPlaying())
                    NotifyRed(DataValues.STR_TUT_WRONG_TURN);
                else
                    NotifyRed(DataValues.STR_TUT_MUST_BE_PLAYING);
                break;
            case InGameStateHandler.InGameState.DISCARD:
            case InGameStateHandler.InGameState.MELD:
                NotifyRed(DataValues.STR_TUT_BREAK_DISCARD);
                break;
        }
        return false;
    }

    private void SetInGameState(InGameStateHandler.InGameState state)
    {
        // Only a real change is raised, so the meld buttons keep their melding-phase look.
        if (InGameStateHandler.CurrentInGameState != state)
            InGameStateHandler.CurrentInGameState = state;
    }

    private void NotifyRed(string term)
    {
        if (InstructionsManager.Instance != null)
            LocalEventDispatcher.DispatchEvent_NotifyMessage(InstructionsManager.Instance.GetRedInstructions(term));
        else
            Log("Notice: " + term);
    }

    private void OnResetGrabbedPiece(object arg0)
    {
        SetGrabbedPiece(null);
    }

    private void Log(object obj)
    {
        Util.Log("GameGUI " + obj);
    }

    #endregion
}
