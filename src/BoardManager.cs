/*
 * Holds the rows of a rummy board and works over the pieces in them. It finds meld groups row by
 * row, scores them against the first-meld minimum, colours valid and invalid melds, and adds,
 * removes or clears pieces. Awake forwards each row's grab and drop events so GameGUI knows which
 * piece is held. UpdateBoardStatus fills a BoardStatus with the groups found and a MeldsError
 * verdict. ColorMelds then marks the pieces of valid groups so that a click hands the whole group
 * to GameGUI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static UnityEngine.UI.Extensions.ReorderableList;

public class BoardManager : MonoBehaviour
{
	public enum MeldsError
	{
		MELDS_NO_POINTS,
		MELDS_NO_RUNS,
		MELDS_NO_POINTS_NO_RUNS,
		MELDS_OK
	}

	public ExpandBoardButtonScript ExpandBoardButton;

	public RectTransform BoardTransform;

	public List<BoardRow> BoardRows;

	private int _piecesCount;

	/// <summary>
	/// Counted afresh on each read by summing the PieceList of every row.
	/// </summary>
	public int PiecesCount => GetBoardNoOfPieces();

	private int GetBoardNoOfPieces()
	{
		int count = 0;
		for (int i = 0; i < BoardRows.Count; i++)
		{
			count += BoardRows[i].PieceList.Count;
		}
		return count;
	}

	private void Awake()
	{
		for (int i = 0; i < BoardRows.Count; i++)
		{
			BoardRows[i].OnElementGrabbed.AddListener(OnElementGrabbed);
			BoardRows[i].OnElementDropped.AddListener(OnElementDropped);
		}
	}

	private void OnElementDropped(ReorderableListEventStruct arg0)
	{
		GameGUI.Instance.SetGrabbedPiece(null);
	}

	private void OnElementGrabbed(ReorderableListEventStruct arg0)
	{
		GameGUI.Instance.SetGrabbedPiece(arg0.PieceScript);
	}

	private void Update()
	{
	}

	public void ResetBoardColor()
	{
		for (int i = 0; i < BoardRows.Count; i++)
		{
			for (int j = 0; j < BoardRows[i].PieceList.Count; j++)
			{
				// Null entries are dropped in place, and j is stepped back so the entry that moves
				// into slot j is still visited.
				if (BoardRows[i].PieceList[j] != null)
				{
					BoardRows[i].PieceList[j].ResetColorPiece();
				}
				else
				{
					BoardRows[i].PieceList.RemoveAt(j);
					j--;
				}
			}
		}
	}

	public Vector2 GetBoardRowPosition(int i)
	{
		return BoardRows[i].transform.position;
	}

	public BoardRow GetBoardRowAt(int i)
	{
		return BoardRows[i];
	}

	public void RemovePieceFromBoard(int cardCode)
	{
		for (int i = 0; i < BoardRows.Count; i++)
		{
			for (int j = 0; j < BoardRows[i].PieceList.Count; j++)
			{
				if (BoardRows[i].PieceList[j].PieceCode == cardCode)
				{
					// RemovePiece with clearEntry takes the piece out of the row's list, and j is
					// stepped back so the next entry is not skipped as the list shrinks.
					RemovePiece(BoardRows[i].PieceList[j], BoardRows[i], clearEntry: true);
					j--;
				}
			}
		}
	}

	/// <summary>
	/// Without clearEntry the piece is destroyed but its list entry stays, which lets a caller loop
	/// over the list and clear it afterwards.
	/// </summary>
	private void RemovePiece(PieceScript piece, BoardRow boardRow, bool clearEntry = false)
	{
		Util.Log("Removing Piece: " + Util.LogCardNumberAndColor(piece.PieceCode, true) + " from: " + boardRow.name);
		if (clearEntry)
		{
			boardRow.RemovePieceFromList(piece);
		}
		boardRow.DestroyPiece(piece);
	}

	private void EvaluatePiecesOnBoard(BoardStatus boardStatus)
	{
		Util.Log("EvaluatePiecesOnBoard...");
		int meldsNo = 0;
		int meldsPoints = 0;
		int meldsRuns = 0;
		// The group list is replaced on each evaluation, and meldsNo counts only the groups found
		// on the board.
		boardStatus.BoardMeldGroupsList = CheckBoardForGroups();
		meldsNo += boardStatus.BoardMeldGroupsList.Count;
		for (int i = 0; i < boardStatus.BoardMeldGroupsList.Count; i++)
		{
			Util.Log("Meld: " + Util.LogArrayCardNumberAndColor(boardStatus.BoardMeldGroupsList[i]));
			meldsPoints += Util.GetMeldPoints(boardStatus.BoardMeldGroupsList[i]);
			meldsRuns += (Util.EvaluateMeldRun(boardStatus.BoardMeldGroupsList[i]) ? 1 : 0);
		}
		Util.Log("From Melds on Board: ");
		Util.Log("Melds Points: " + meldsPoints);
		Util.Log("Melds Runs " + meldsRuns);
		// Pending melds add their points and runs to the board totals but leave meldsNo alone, so
		// with no groups on the board the verdict is MELDS_OK whatever is pending.
		if (boardStatus.HasPendingMelds)
		{
			for (int j = 0; j < boardStatus.PendingMelds.Count; j++)
			{
				meldsPoints += Util.GetMeldPoints(boardStatus.PendingMelds[j]);
				meldsRuns += (Util.EvaluateMeldRun(boardStatus.PendingMelds[j]) ? 1 : 0);
			}
			Util.Log("With Pending melds: ");
			Util.Log("Melds Points: " + meldsPoints);
			Util.Log("Melds Runs " + meldsRuns);
		}
		boardStatus.MeldsError = EvaluateMeldsData(meldsNo, meldsPoints, meldsRuns);
	}

	private void Log(object obj)
	{
	}

	private List<List<PieceScript>> CheckBoardForGroups()
	{
		List<List<PieceScript>> list = new List<List<PieceScript>>();
		for (int i = 0; i < BoardRows.Count; i++)
		{
			if (BoardRows[i].PieceList.Count > 0)
			{
				Util.CheckBoardForGroups(BoardRows[i].PieceList, list);
			}
		}
		return list;
	}

	/// <summary>
	/// Returns MELDS_OK when meldsNo is 0. Otherwise, points below DataValues.MIN_FIRST_MELD_POINTS
	/// with no run give MELDS_NO_POINTS_NO_RUNS, and low points with at least one run give
	/// MELDS_NO_POINTS. Enough points with no run give MELDS_NO_RUNS: for example, 2 melds with
	/// enough points and 0 runs.
	/// </summary>
	public MeldsError EvaluateMeldsData(int meldsNo, int meldsPoints, int meldsRuns)
	{
		if (meldsNo > 0)
		{
			if (meldsPoints < DataValues.MIN_FIRST_MELD_POINTS)
			{
				if (meldsRuns < 1)
				{
					return MeldsError.MELDS_NO_POINTS_NO_RUNS;
				}
				return MeldsError.MELDS_NO_POINTS;
			}
			if (meldsRuns < 1)
			{
				return MeldsError.MELDS_NO_RUNS;
			}
		}
		return MeldsError.MELDS_OK;
	}

	public void ColorMeldsOnBoard()
	{
	}

	public void ColorMelds(List<List<PieceScript>> meldLists)
	{
		for (int i = 0; i < meldLists.Count; i++)
		{
			if (Util.EvaluateMeld(meldLists[i]))
			{
				string message = "  VALID Meld: - ";
				for (int j = 0; j < meldLists[i].Count; j++)
				{
					meldLists[i][j].ValidMeldPiece();
					// Every piece of a valid meld refers to the same group list, so clicking any
					// one of them passes the whole group to OnMeldGroupClick.
					meldLists[i][j].MeldGroup = meldLists[i];
					meldLists[i][j].OnMeldClick = OnMeldGroupClick;
				}
				message = message + Util.LogArrayCardNumberAndColor(meldLists[i]) + " - ";
				Util.Log(message);
			}
			else
			{
				string message = "INVALID Meld: - ";
				for (int k = 0; k < meldLists[i].Count; k++)
				{
					meldLists[i][k].InValidMeldPiece();
					meldLists[i][k].MeldGroup = null;
				}
				message = message + Util.LogArrayCardNumberAndColor(meldLists[i]) + " - ";
				Util.Log(message);
			}
		}
	}

	public void UpdateBoardStatus(BoardStatus boardStatus)
	{
		EvaluatePiecesOnBoard(boardStatus);
	}

	private void OnMeldGroupClick(List<PieceScript> meld)
	{
		Util.Log("Meld Group Clicked - OnMeldGroupClick!");
		for (int i = 0; i < meld.Count; i++)
		{
			// Each piece leaves its own row's list before GameGUI receives the group, so a meld
			// spread over several rows is taken out of each of them.
			meld[i].BoardParent.RemovePieceFromList(meld[i]);
		}
		GameGUI.Instance.AddMeldGroup(meld);
	}

	public void EmptyBoardRows()
	{
		for (int i = 0; i < BoardRows.Count; i++)
		{
			for (int j = 0; j < BoardRows[i].PieceList.Count; j++)
			{
				if (BoardRows[i].PieceList[j] != null)
				{
					// Pieces are destroyed without touching the list while it is being iterated,
					// and ClearPieceList empties it afterwards; null entries are reported to
					// Bugsnag instead.
					RemovePiece(BoardRows[i].PieceList[j], BoardRows[i]);
				}
				else
				{
					Overlord.NotifyBugsnag(new Exception("Found null PieceScript index " + j + " on row " + i));
				}
			}
			BoardRows[i].ClearPieceList();
		}
	}

	public void AddPieceToBoard(PieceScript pieceScript, int rowIndex = 0, Vector2 pos = default(Vector2))
	{
		AddPieceToBoard(pieceScript, BoardRows[rowIndex], pos);
	}

	public void AddPieceToBoard(PieceScript pieceScript, BoardRow boardRow, Vector2 pos = default(Vector2))
	{
		if (pieceScript != null)
		{
			if (boardRow != null)
			{
				// The piece is parented to the row's Content with the given local position and
				// unit scale before the row registers it; a null piece or row is only reported to
				// Bugsnag.
				pieceScript.transform.SetParent(boardRow.Content);
				pieceScript.transform.localPosition = pos;
				pieceScript.transform.localScale = Vector3.one;
				boardRow.AddPieceToRow(pieceScript);
			}
			else
			{
				Log("Adding a piece to a NULL BoardRow...");
				Overlord.NotifyBugsnag(new Exception("Adding a piece to a NULL BoardRow..."));
			}
		}
		else
		{
			Log("Adding a NULL PieceScript to a board row");
			Overlord.NotifyBugsnag(new Exception("Adding a NULL PieceScript to a board row"));
		}
	}

	public void ClearPiecesLists()
	{
		for (int i = 0; i < BoardRows.Count; i++)
		{
			BoardRows[i].ClearPieceList();
		}
	}

	public int GetPointsOnBoard()
	{
		int points = 0;
		for (int i = 0; i < BoardRows.Count; i++)
		{
			for (int j = 0; j < BoardRows[i].PieceList.Count; j++)
			{
				// Adds Util.GetPiecePoints for every piece on every row, whether or not it is part
				// of a meld.
				points += Util.GetPiecePoints(BoardRows[i].PieceList[j].PieceCode);
			}
		}
		Util.Log("GetPointsOnBoard... " + points);
		return points;
	}
}
