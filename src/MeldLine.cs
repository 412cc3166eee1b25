/*
 * A reorderable horizontal row of meld pieces that keeps its PieceScript children in Pieces and
 * sizes its LayoutElement from the piece count. Pieces arrive in three ways: through a drag-drop
 * (OnAddElement, wired in Awake), through Populate, or through AddPieceToMeldGroup.
 * AddPieceToMeldGroup also scrolls the view, marks the piece as stolen from an opponent and sorts
 * the list. Awake must run before any of these, because it creates the list and looks up the
 * ScrollRect and LayoutElement.
 */
using UnityEngine.UI.Extensions;
using System;
using com.renredex.goxlib.model.rummymeld;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class MeldLine : ReorderableList {
    private ScrollRect _scrollRect;
    public LayoutElement MeldLineLE;
    private List<PieceScript> _pieces;
    private UserHolder _UserHolder;
    private Image _imageComponent;

    public UserHolder UserHolder {
        get {
            return _UserHolder;
        }

        set {
            _UserHolder = value;
        }
    }

    public Image ImageComponent {
        get {
            if(_imageComponent == null) {
                _imageComponent = GetComponent<Image>();
            }
            return _imageComponent;
        }

        set {
            _imageComponent = value;
        }
    }

    public bool IsTemp { get; set; }
    public List<PieceScript> Pieces {
        get {
            return _pieces;
        }

        set {
            _pieces = value;
        }
    }

    public override void Awake() {
        IsTemp = false;
        _scrollRect = GetComponent<ScrollRect>();
        MeldLineLE = GetComponent<LayoutElement>();
        Pieces = new List<PieceScript>();
        base.Awake();
        OnElementDropped.AddListener(OnAddElement);
        EventManager.AddEventListener(EventManager.IN_GAME_STATE, OnInGameStateChanged);
    }

    private void OnInGameStateChanged(object arg0) {
        if(IsTemp) {
            return;
        }
        // Temporary lines never change here. Other lines accept raycasts only in DISCARD after the
        // client has a successful meld, and stop accepting them in every other case.
        ImageComponent.raycastTarget = InGameStateHandler.CurrentInGameState == InGameStateHandler.InGameState.DISCARD && Overlord.Instance.MatchData.ClientHasSuccessfulMelds;
    }

    private void OnAddElement(ReorderableListEventStruct arg0) {
        // Width is set from this line's child count plus one, times the dropped piece's own
        // width.
        MeldLineLE.preferredWidth = (Content.childCount + 1) * arg0.PieceScript.LayoutElement.preferredWidth;
        // Pointer events no longer land on the dropped piece once it sits in this line.
        arg0.PieceScript.ImageComponent.raycastTarget = false;
        Pieces.Add(arg0.PieceScript);
    }

    public void Resize() {
        // The width leaves room for one extra piece: with 3 pieces and a PIECE_WIDTH of w,
        // preferredWidth becomes 4w.
        MeldLineLE.preferredWidth = (Pieces.Count + 1) * DataValues.PIECE_WIDTH;
    }

    /// <summary>
    /// Adds the piece at the end of Content without resizing, sorting or setting MeldLineParent, so
    /// callers that need the width updated must call Resize themselves.
    /// </summary>
    public void Populate(int pieceCode) {
        GameObject newPiece = Instantiate(Overlord.PrefabData.PiecePrefab);
        newPiece.transform.SetParent(Content);
        newPiece.transform.localScale = Vector2.one;
        newPiece.GetComponent<Image>().raycastTarget = false;
        
        PieceScript pieceScript = newPiece.GetComponent<PieceScript>();
        pieceScript.ReorderableListElementComponent.Init(this);
        pieceScript.SetFontSize(DataValues.FONT_SIZE_MELD_PIECE);
        pieceScript.IsDraggable = false;
        pieceScript.PieceCode = pieceCode;
        Pieces.Add(pieceScript);
    }

    public void AddPieceToMeldGroup(int card, int direction) {
        GameObject newPiece = Instantiate(Overlord.PrefabData.PiecePrefab);
        newPiece.transform.SetParent(Content);
        // A positive direction appends the piece and scrolls to 0. Zero or a negative direction
        // puts the piece first and scrolls to 1.
        if(direction > 0) {
            _scrollRect.horizontalNormalizedPosition = 0.0f;
            newPiece.transform.SetAsLastSibling();
        }
        else {
            _scrollRect.horizontalNormalizedPosition = 1.0f;
            newPiece.transform.SetAsFirstSibling();
        }
        newPiece.transform.localScale = Vector2.one;
        newPiece.GetComponent<Image>().raycastTarget = false;

        PieceScript piece = newPiece.GetComponent<PieceScript>();
        piece.SetFontSize(DataValues.FONT_SIZE_MELD_PIECE);
        piece.IsDraggable = false;
        piece.ReorderableListElementComponent.Init(this);
        piece.MeldLineParent = this;
        piece.PieceCode = card;
        piece.Steal = PieceScript.StealType.OPPONENT;
        Pieces.Add(piece);
        Resize();
        Util.BubbleSort(Pieces);
    }


    public void RemovePiece(PieceScript piece) {
        // A piece that is not in the list is ignored. Removal touches only the list and leaves the
        // piece's GameObject under Content.
        if(Pieces.Contains(piece)) {
            Pieces.Remove(piece);
        }
    }

}
