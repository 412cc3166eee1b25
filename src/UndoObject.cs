using System.Collections.Generic;
using UnityEngine;
using com.renredex.goxlib.model.game;
using System;
using com.renredex.goxlib.service;
using com.renredex.goxlib.network.json.rest;
using com.renredex.goxlib.util;
using com.renredex.goxlib.model.game.rummy;
using PopupConfig = com.renredex.goxlib.model.popup.PopupConfig;
using com.renredex.goxlib.model.rummymeld;
using com.renredex.goxlib.network.smartfox.request;
using com.renredex.goxlib.network.smartfox.response;
using com.renredex.goxlib.model.rest;

/// <summary>
/// One undoable step. Type says which of the fields below are filled, and GameState holds the
/// in-game state to go back to.
/// </summary>
public class UndoObject {

    public enum UndoType {
        UNDO_TRUMP,
        UNDO_STEAL,
        UNDO_BREAK,
        UNDO_MELD,
        UNDO_DISCARD
    }

    public UndoType Type;
    public PieceScript DiscardPiece;
    public PieceScript BreakPrimaryPiece;
    public List<PieceScript> Meld;
    public List<PieceScript> Pickups;
    /// <summary>
    /// Used alongside Pickups, holding the board copies of the picked-up pieces.
    /// </summary>
    public List<PieceScript> PickupsBoardDuplicates;
    public CStealS Steal;
    public List<BoardPieceMove> BoardPieceMoves;
    public string ID;
    private InGameStateHandler.InGameState _gameState;

    public Action<UndoObject> UndoAction;

    public InGameStateHandler.InGameState GameState {
        get {
            return _gameState;
        }

        set {
            _gameState = value;
        }
    }

    private MeldLine _tempMeldLine;

    public MeldLine TempMeldLine {
        get {
            return _tempMeldLine;
        }

        set {
            _tempMeldLine = value;
        }
    }
}

/// <summary>
/// Where a board piece was before it moved: its row and position, so an undo can put it back.
/// </summary>
public class BoardPieceMove {
    public PieceScript Piece;
    public BoardRow BoardParent;
    public Vector3 PiecePosition;
}
