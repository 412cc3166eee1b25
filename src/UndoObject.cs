/*
 * Records one undoable action: its type, the pieces, steal, board moves and temporary meld line
 * involved, the game state it was made in, and an Action that takes this record. BoardPieceMove
 * pairs a piece with its BoardRow and a position vector.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using com.renredex.goxlib.model.rummymeld;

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

public class BoardPieceMove {
    public PieceScript Piece;
    public BoardRow BoardParent;
    public Vector3 PiecePosition;
}
