/*
 * Holds one snapshot of the board's meld state: an optional broken piece, a meld error, the
 * board's meld groups and any pending melds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using System;
using com.renredex.goxlib.model.rummymeld;

[Serializable]
public class BoardStatus {
    public bool HasBrokenPiece;
    public PieceScript _brokenPiece;
    public BoardManager.MeldsError MeldsError;
    public List<List<PieceScript>> BoardMeldGroupsList;
    public List<List<PieceScript>> PendingMelds;

    public PieceScript BrokenPiece {
        get {
            return _brokenPiece;
        }
        // Set the piece through this property so that HasBrokenPiece stays in step; writing
        // _brokenPiece directly leaves the flag stale.
        set {
            _brokenPiece = value;
            HasBrokenPiece = _brokenPiece != null;
        }
    }

    public bool HasPendingMelds {
        get {
            return PendingMelds != null && PendingMelds.Count > 0;
        }
    }

}
