using System.Collections.Generic;
using RektTransform;
using UnityEngine;
using UnityEngine.UI.Extensions;

/// <summary>
/// One row of the client's board. Tiles lie at free positions along the row (tiles that touch make
/// a group, see Util.CheckBoardForGroups); PieceList keeps the row's tiles ordered left to right and
/// follows every drag in and out of the row.
/// </summary>
public class BoardRow : ReorderableList
{
    private readonly List<PieceScript> _pieceList = new List<PieceScript>();

    public List<PieceScript> PieceList
    {
        get { return _pieceList; }
    }

    public override void Awake()
    {
        base.Awake();
        OnElementDropped.AddListener(OnPieceDropped);
        OnElementRemoved.AddListener(OnPieceRemoved);
    }

    /// <summary>
    /// Takes the tile into the row's list at its place from the left and makes this row its
    /// parent. The tile must already sit in Content at its position.
    /// </summary>
    public void AddPieceToRow(PieceScript piece)
    {
        if (piece == null)
            return;
        piece.BoardParent = this;
        PieceList.Remove(piece);
        float x = piece.transform.localPosition.x;
        int index = 0;
        while (index < PieceList.Count && (PieceList[index] == null || PieceList[index].transform.localPosition.x <= x))
            index++;
        PieceList.Insert(index, piece);
    }

    /// <summary>
    /// Only takes the tile out of the list; its object, position and BoardParent stay, so a caller
    /// can still tell where it came from.
    /// </summary>
    public void RemovePieceFromList(PieceScript piece)
    {
        PieceList.Remove(piece);
    }

    /// <summary>Destroys the tile's object; the list entry is the caller's to clear.</summary>
    public void DestroyPiece(PieceScript piece)
    {
        if (piece == null)
            return;
        Destroy(piece.gameObject);
    }

    public void ClearPieceList()
    {
        PieceList.Clear();
    }

    private void OnPieceDropped(ReorderableListEventStruct args)
    {
        PieceScript piece = args.PieceScript;
        if (piece == null || args.ToList != this)
            return;
        // A drop back where the tile came from (or a refused drop) leaves it where it was.
        if (args.FromList == this && args.FromIndex == args.ToIndex && PieceList.Contains(piece))
            return;
        PlaceDroppedPiece(piece, args.ToIndex);
        AddPieceToRow(piece);
    }

    private void OnPieceRemoved(ReorderableListEventStruct args)
    {
        if (args.PieceScript != null && args.ToList != this)
            RemovePieceFromList(args.PieceScript);
    }

    /// <summary>
    /// The drop index counts the row's other tiles from the left: the tile lands right beside the
    /// tile before that place (so it joins its group), or at the row's left end when it comes first;
    /// tiles to its right that it would cover move right one by one to make room.
    /// </summary>
    private void PlaceDroppedPiece(PieceScript piece, int index)
    {
        List<PieceScript> others = new List<PieceScript>();
        for (int i = 0; i < PieceList.Count; i++)
        {
            if (PieceList[i] != null && PieceList[i] != piece)
                others.Add(PieceList[i]);
        }

        float width = Util.GetPieceWidth(piece);
        int slot = Mathf.Clamp(index, 0, others.Count);
        float x;
        if (slot > 0)
            x = others[slot - 1].transform.localPosition.x + width;
        else if (others.Count > 0)
            x = Mathf.Max(0f, others[0].transform.localPosition.x - width);
        else
            x = 0f;
        piece.transform.localPosition = new Vector3(x, 0f, 0f);
        piece.transform.localScale = Vector3.one;

        float nextFree = x + width;
        for (int i = slot; i < others.Count; i++)
        {
            Transform other = others[i].transform;
            if (other.localPosition.x >= nextFree)
                break;
            other.localPosition = new Vector3(nextFree, other.localPosition.y, other.localPosition.z);
            nextFree += width;
        }
    }
}
