/*
 * Keeps the row of discarded pieces shown on the table. AddPiece moves each piece into a scroll
 * view's content, lays the pieces out left to right with the first one turned sideways, and
 * appends it to ListDropPieces, so the list stays in discard order. Clicking any piece after the
 * first runs a check based on the current in-game state and the match data, and may pass the
 * pieces from the clicked one to the end to GameGUI as a pile to break. A tile dropped on the
 * companion view becomes a discard request. The images and texts containers are hidden, shown and
 * moved together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using RektTransform;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CanvasGroup = UnityEngine.CanvasGroup;
using PointerEventData = UnityEngine.EventSystems.PointerEventData;

public class DiscardsZone : MonoBehaviour
{
    /// <summary>
    /// Filled lazily by the DiscardsView getter, which Awake reads first.
    /// </summary>
    private DiscardsZoneView _discardsView;
    public RectTransform TextsContainer, ImagesContainer;
    public ScrollRect ScrollRect;
    public RectTransform DiscardHereDisplayTr;
    /// <summary>
    /// Captured in Awake from ImagesContainer. ResetToStartPosition applies it to both containers,
    /// and AnimateVertical_ToStartingPos uses its y.
    /// </summary>
    private Vector3 _startingPosition;
    /// <summary>
    /// Index 0 is the oldest discard and the last index is the newest. The pile breaks, removals
    /// and GetLastDiscardedCode all work from the end of the list.
    /// </summary>
    private List<PieceScript> _listDropPieces;
    private Image _imageComponent;
    private bool _isHidden;
    /// <summary>
    /// Set by AddPiece just before it scrolls to the end, so that OnValueChanged can tell that
    /// scroll apart from one made by the user.
    /// </summary>
    private bool _scrolledByAdd;
    private Vector3 offsetVect = new Vector3(5, -5);

    public List<PieceScript> ListDropPieces {
        get { return _listDropPieces; }
        set { _listDropPieces = value; }
    }

    public Image ImageComponent {
        get {
            if (_imageComponent == null) {
                _imageComponent = ImagesContainer.GetComponent<Image>();
            }
            return _imageComponent;
        }
        set { _imageComponent = value; }
    }

    public bool IsHidden {
        get { return _isHidden; }
        set { _isHidden = value; }
    }

    public DiscardsZoneView DiscardsView {
        get {
            if (_discardsView == null) {
                // Looks for the view on ImagesContainer first and adds one only if none is there,
                // so the getter never returns null.
                _discardsView = ImagesContainer.GetComponent<DiscardsZoneView>();
                if (_discardsView == null) {
                    _discardsView = ImagesContainer.gameObject.AddComponent<DiscardsZoneView>();
                }
            }
            return _discardsView;
        }
        set { _discardsView = value; }
    }

    void Awake()
    {
        // A tile dropped on the view goes through SendRequestDiscard below to GameGUI.
        DiscardsView.SendRequestDiscard += SendRequestDiscard;

        // Read before anything tweens the containers, so it holds their layout position.
        _startingPosition = ImagesContainer.anchoredPosition;

        // The list exists only after Awake. Calling the other methods before Awake would hit a
        // null list.
        ListDropPieces = new List<PieceScript>();

        EventManager.AddEventListener(EventManager.IN_GAME_STATE, OnInGameStateChange);

        ScrollRect.onValueChanged.AddListener(OnValueChanged);
    }

    private void OnValueChanged(Vector2 arg0)
    {
        // Any scroll of the row hides the "discard here" marker; AddPiece is the only place that
        // shows it again, and the scroll to the end that it makes itself leaves the marker shown.
        if (_scrolledByAdd) {
            _scrolledByAdd = false;
            return;
        }
        Util.HideObject(DiscardHereDisplayTr.gameObject);
    }

    private void OnResetPieceColor(object arg0)
    {
        for (int i = 0; i < ListDropPieces.Count; i++) {
            ListDropPieces[i].OnMeldClick = null;
            ListDropPieces[i].ResetColorPiece();
        }
    }

    void Start()
    {
        
    }

    private void OnInGameStateChange(object stateObj) {
        var currState = (InGameStateHandler.InGameState)stateObj;
        var enabled = currState == InGameStateHandler.InGameState.DISCARD;
        // The zone's image catches pointer raycasts only in the DISCARD state and ignores them in
        // every other state.
        ImageComponent.raycastTarget = enabled;
    }

    void Update()
    {
        
    }

    public void ResetToStartPosition()
    {
        ImagesContainer.anchoredPosition = _startingPosition;
        // The texts container also takes ImagesContainer's starting position, so both containers
        // are expected to start at the same anchored position.
        TextsContainer.anchoredPosition = _startingPosition;
    }

    public PieceScript AddPiece(PieceScript pieceScript)
    {
        Log("Add Piece: " + Util.LogCardNumberAndColor(pieceScript.PieceCode));
        
        // Reparented into the scroll content so the piece scrolls with the row. The scale is reset
        // because reparenting can leave the piece with a different local scale.
        pieceScript.RectTransform.SetParent(ScrollRect.content);
        pieceScript.RectTransform.localScale = Vector3.one;

        if (ListDropPieces.Any()) {
            // Every piece after the first is anchored top-left and gets the break-click handler.
            // The first piece never gets that handler, so it cannot be clicked to start a break.
            pieceScript.RectTransform.anchorMin = pieceScript.RectTransform.anchorMax = new Vector2(0, 1);
            pieceScript.PickUpDiscarded.OnClick = OnBreakClick;
            // The x position is (pieces already here − 1) × width + height, because the first
            // piece is turned sideways and takes up its height across the row. Example: the second
            // piece gets x = height, and the third gets width + height.
            pieceScript.RectTransform.anchoredPosition = new Vector3((ListDropPieces.Count - 1) * pieceScript.LayoutElement.preferredWidth + pieceScript.LayoutElement.preferredHeight, 0);
        }
        else {
            // The first piece is turned 90°. Its y centres it against the content height H and the
            // content's y scale s. Example: with H=100, s=1 and a piece width of 40, y =
            // −(50+0−40)/2 = −5.
            pieceScript.RectTransform.eulerAngles = new Vector3(0, 0, 90);
            
            pieceScript.RectTransform.anchoredPosition = new Vector3(0, -(ScrollRect.content.GetHeight() / 2 + (1 - ScrollRect.content.localScale.y) * (ScrollRect.content.GetHeight() / 2) - pieceScript.RectTransform.GetWidth()) / 2);
        }

        // Discarded pieces can no longer be dragged.
        pieceScript.IsDraggable = false;

        ListDropPieces.Add(pieceScript);

        // The marker is shown and the flag is set before ResizeDiscardsContainer scrolls to the
        // end, so that scroll does not hide the marker again.
        Util.ShowObject(DiscardHereDisplayTr.gameObject);
        _scrolledByAdd = true;

        ResizeDiscardsContainer();

        return pieceScript;
    }

    void Log(object obj, Color color = default(Color))
    {
        // default(Color) is transparent black, so passing that colour explicitly also logs without
        // a colour.
        if (color != default(Color)) {
            Util.Log("DiscardZone: " + obj, color);
        }
        else {
            Util.Log("DiscardZone: " + obj);
        }
    }

    void OnBreakClick(PieceScript pieceScript)
    {
        Log("OnBreakClick... ");

        // A state not listed here ignores the click.
        switch (InGameStateHandler.CurrentInGameState) {
            case InGameStateHandler.InGameState.DRAW:
                BreakOnDrawState(pieceScript);
                break;
            case InGameStateHandler.InGameState.DISCARD:
                BreakOnDiscardState();
                break;
            case InGameStateHandler.InGameState.IDLE:
                BreakOnIdleState();
                break;
            case InGameStateHandler.InGameState.MELD:
                BreakOnMeldState();
                break;
        }
    }

    private void BreakOnMeldState()
    {
        // A break in the MELD state gets the same refusal as one in the DISCARD state.
        BreakOnDiscardState();
    }

    private void BreakOnIdleState()
    {
        // Tells a seated, playing client that it is not their turn, and tells anyone else that
        // they must be playing.
        if (GameGUI.Instance.ConfirmClientAtTable() && GameGUI.Instance.ConfirmClientUserIsPlaying()) {
            LocalEventDispatcher.DispatchEvent_NotifyMessage(InstructionsManager.Instance.GetRedInstructions(DataValues.STR_TUT_WRONG_TURN));
            Log("Not allowed to do that yet, Await your turn!");
        }
        else {
            LocalEventDispatcher.DispatchEvent_NotifyMessage(InstructionsManager.Instance.GetRedInstructions(DataValues.STR_TUT_MUST_BE_PLAYING));
            Log("Not allowed to do that, you must be playing!");
        }
    }

    private void BreakOnDiscardState()
    {
        LocalEventDispatcher.DispatchEvent_NotifyMessage(InstructionsManager.Instance.GetRedInstructions(DataValues.STR_TUT_BREAK_DISCARD));
        Log("You cannot break anymore! you need to discard or undo!");
    }

    private void BreakOnDrawState(PieceScript pieceScript)
    {
        // With successful melds, enough board pieces (at least BREAK_DISCARD_STACK) allow a break
        // from any clicked piece. A middle count (above BREAK_DISCARD_STACK_LESS) allows a break
        // only from the newest piece, and only when the pile holds more than one piece.
        if (Overlord.Instance.MatchData.ClientHasSuccessfulMelds) {
            var totalPieces = GameGUI.Instance.GetBoardNoOfPieces();
            if (totalPieces >= DataValues.BREAK_DISCARD_STACK) {
                GameGUI.Instance.BreakDiscardedPiecesChain(GetBreakPiecesList(pieceScript));
            }
            else if (totalPieces > DataValues.BREAK_DISCARD_STACK_LESS) {
                if (pieceScript == ListDropPieces[ListDropPieces.Count - 1] && ListDropPieces.Count > 1) {
                    GameGUI.Instance.BreakDiscardedPiecesChain(GetBreakPiecesList(pieceScript));
                }
                else {
                    LocalEventDispatcher.DispatchEvent_NotifyMessage(InstructionsManager.Instance.GetRedInstructions(DataValues.STR_TUT_TOOFEW));
                    Log("Not enough cards on board, required: " + DataValues.BREAK_DISCARD_STACK);
                }
            }
            else {
                LocalEventDispatcher.DispatchEvent_NotifyMessage(InstructionsManager.Instance.GetRedInstructions(DataValues.STR_TUT_TOOFEW_LESS));
                Log("Not enough cards on board, minimum: " + DataValues.BREAK_DISCARD_STACK_LESS);
            }
        }
        else {
            // Without melds, a client that can meld may break only from the newest piece, with
            // more than one piece in the pile.
            if (Overlord.Instance.MatchData.CanMeld) {
                if (pieceScript == ListDropPieces[ListDropPieces.Count - 1] && ListDropPieces.Count > 1) {
                    GameGUI.Instance.BreakDiscardedPiecesChain(GetBreakPiecesList(pieceScript));
                }
                else {
                    LocalEventDispatcher.DispatchEvent_NotifyMessage(InstructionsManager.Instance.GetRedInstructions(DataValues.STR_TUT_NOBREAK));
                    Log("Client hasn't melded yet!");
                }
            }
            else {
                LocalEventDispatcher.DispatchEvent_NotifyMessage(InstructionsManager.Instance.GetRedInstructions(DataValues.STR_TUT_CAN_MELD));
                Log("Client hasn't melded yet!");
            }
        }
    }

    public List<PieceScript> GetBreakPiecesList(PieceScript pieceScript)
    {
        Log("GetBreakPiecesList... Piece: " + Util.LogCardNumberAndColor(pieceScript.PieceCode));
        // The piece must be in the list. Example: with 5 pieces and a click on index 2, the pile
        // returned is indices 2, 3 and 4.
        var breakFromIndex = ListDropPieces.IndexOf(pieceScript);
        Log("BreakPiece Index: " + breakFromIndex + " fromTotal: " + (ListDropPieces.Count - 1));
        var pileToBreakOnUndo = new List<PieceScript>();
        for (int i = breakFromIndex; i < ListDropPieces.Count; i++) {
            pileToBreakOnUndo.Add(ListDropPieces[i]);
        }
        Log("Break pieces: " + Util.LogArrayCardNumberAndColor(pileToBreakOnUndo));

        return pileToBreakOnUndo;
    }

    private void ResizeDiscardsContainer()
    {
        // The width is (n−1) × PIECE_WIDTH + PIECE_HEIGHT, plus five piece widths of spare room.
        // Example: n=3 gives 7 × width + height, and an empty list gives 4 × width + height.
        ScrollRect.content.SetWidth((ListDropPieces.Count - 1) * DataValues.PIECE_WIDTH + DataValues.PIECE_HEIGHT + DataValues.PIECE_WIDTH * 5);

        // Scrolls to the right end so the newest discard is in view.
        ScrollRect.horizontalNormalizedPosition = 1;
    }

    public void SendRequestDiscard(PieceScript pieceScript)
    {
        GameGUI.Instance.SendRequestDiscard(pieceScript);
    }

    //#MAIN ZONES
    public void Hide()
    {
        // The IsHidden guard makes repeat calls to Hide or Show do nothing.
        if (!IsHidden) {
            Util.HideObject(ImagesContainer.gameObject);
            Util.HideObject(TextsContainer.gameObject);
            IsHidden = true;
        }
    }

    public void Show()
    {
        if (IsHidden) {
            Util.ShowObject(ImagesContainer.gameObject);
            Util.ShowObject(TextsContainer.gameObject);
            IsHidden = false;
        }
    }

    //#DROPS ZONE
    public int GetLastDiscardedCode()
    {
        if (ListDropPieces.Any()) {
            // Returns 0 when the pile is empty.
            return ListDropPieces.Last().PieceCode;
        }
        else {
            return 0;
        }
    }

    public void ClearDiscards()
    {
        // The content is resized even when the list is null, shrinking the row back to its empty
        // width.
        if (ListDropPieces != null) {
            for (int i = 0; i < ListDropPieces.Count; i++) {
                Destroy(ListDropPieces[i].gameObject);
            }

            ListDropPieces.Clear();
        }

        ResizeDiscardsContainer();
    }

    public void RemoveFromDiscarded(int pickedup)
    {
        Log("RemoveFromDiscarded... number of pieces to be removed " + pickedup + " available pieces: " +
            ListDropPieces.Count);
        if (ListDropPieces.Count > 0) {
            // Removes pickedup pieces one at a time from the end, newest first. It does not resize
            // the content.
            for (int i = 1; i <= pickedup; i++) {
                if (ListDropPieces[ListDropPieces.Count - 1] != null) {
                    if (ListDropPieces[ListDropPieces.Count - 1].gameObject != null) {
                        Destroy(ListDropPieces[ListDropPieces.Count - 1].gameObject);
                        ListDropPieces.Remove(ListDropPieces[ListDropPieces.Count - 1]);
                    }
                }
                else {
                    //QSS error check
                    Overlord.NotifyBugsnag(new IndexOutOfRangeException("Null piece or null piece.gameobject | total: " + ListDropPieces.Count + " pickedup: " + pickedup + " died at: " + i));
                }
            }
        }
        else
        {
            Overlord.NotifyBugsnag(new Exception("Cannot remove from empty list..."));

        }
    }

    public void ClearExceptFirst()
    {
        // Keeps only the sideways first piece, so the resize then gives height + 5 × width.
        while (ListDropPieces.Count > 1) {
            var lastPiece = ListDropPieces[ListDropPieces.Count - 1];
            ListDropPieces.Remove(lastPiece);
            Destroy(lastPiece.gameObject);
        }

        ResizeDiscardsContainer();
    }

    public void AnimateVertical(float toPosition, float animSpeed)
    {
        // Both containers tween together with the same easing, so images and texts stay aligned.
        ImagesContainer.DOAnchorPosY(toPosition, animSpeed).SetEase(Ease.InOutQuint);
        TextsContainer.DOAnchorPosY(toPosition, animSpeed).SetEase(Ease.InOutQuint);
    }

    public void AnimateVertical_ToStartingPos()
    {
        // Returns to the y captured in Awake over 0.5 seconds.
        AnimateVertical(_startingPosition.y, 0.5f);
    }
}
