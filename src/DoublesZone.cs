/*
 * Shows the player's doubles as counts of big and small doubles, which are mirrored into text
 * fields, plus a row of clickable pieces made from piece codes. Clicking a piece sends a
 * declare-doubles request and removes that piece locally. The counts are refreshed from match data
 * whenever the UPDATE_DOUBLES event fires. Making the zone visible shrinks the board the first
 * time, and a refuse button appears when one update brings three or more pieces.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using SRF;
using TMPro;
using UnityEngine.UI.Extensions;
using UnityEngine;
using UnityEngine.UI;
using CanvasGroup = UnityEngine.CanvasGroup;
using PointerEventData = UnityEngine.EventSystems.PointerEventData;

public class DoublesZone : MonoBehaviour
{
    public RectTransform ImagesContainer, TextsContainer;
    /// <summary>
    /// Holds the pieces that have not been declared yet, in the order they were added.
    /// </summary>
    private List<PieceScript> DoublesList;
    public TextMeshProUGUI BigDoublesTextValue, SmallDoublesTextValue;
    public ScrollRect ScrollRect;
    private int _bigDoubles;
    private int _smallDoubles;
    public ButtonTextPair RefuseButtonTextPair;
    private bool _visible;

    public int BigDoubles {
        get { return _bigDoubles; }
        set {
            _bigDoubles = value;
            // Each setter also rewrites its text field, so setting a value through the property is
            // enough to update the display.
            BigDoublesTextValue.SetText("{0}", _bigDoubles);
            Util.Log("Big Doubles: " + _bigDoubles);
        }
    }

    public int SmallDoubles {
        get { return _smallDoubles; }
        set {
            _smallDoubles = value;
            SmallDoublesTextValue.SetText("{0}", _smallDoubles);
            Util.Log("Small Doubles: " + _smallDoubles);
		} 
    }

    public bool Visible {
        get { return _visible; }
        set { _visible = value; }
    }

    void Awake()
    {
        RefuseButtonTextPair.Hide();
        RefuseButtonTextPair.ButtonComponent.onClick.AddListener(CallRefuseRequest);

        // Set through the properties so both text fields start at 0.
        BigDoubles = 0;
        SmallDoubles = 0;
        DoublesList = new List<PieceScript>();
        EventManager.AddEventListener(EventManager.UPDATE_DOUBLES, OnDoublesEvent);
    }

    private void OnDoublesEvent(object arg0)
    {
        // Reads the totals from the match data rather than from the event argument.
        UpdatePlayerDoublesCount(Overlord.Instance.MatchData.TotalDoublesBig, Overlord.Instance.MatchData.TotalDoublesSmall);
    }

    public void UpdatePlayerDoublesPieces(ArrayList doubles)
    {
        // A null or empty list leaves the zone as it is. New pieces are appended to the ones
        // already shown.
        if ((doubles != null) && (doubles.Count > 0)) {
            Show();
            for (int i = 0; i < doubles.Count; i++) {
                // Each entry is unboxed as an int piece code.
                AddDoublePiece((int)doubles[i]);
            }

            // The count refers to this call's pieces only.
            if (doubles.Count >= 3) {
                ActivateRefuseButton();
            }
        }
    }

    public void UpdatePlayerDoublesCount(int doublesLarge, int doublesSmall)
    {
        // Zero counts do not hide the zone. They only update the texts.
        if (doublesLarge > 0 || doublesSmall > 0) {
            Show();
        }
        BigDoubles = doublesLarge;
        SmallDoubles = doublesSmall;
    }

    private void CallRefuseRequest()
    {
        // Ignored while a piece is grabbed.
        if (GameGUI.Instance.GrabbedPiece != null) {
            return;
        }
        SendRequestRefuseGame();
        LocalEventDispatcher.DispatchEvent_PlayOneShotSound(Overlord.AudioData.Tap_SoundKey);
    }

    private void SendRequestRefuseGame()
    {
        Overlord.Instance.SendRequestRefuseGame();
    }

    public void AddDoublePiece(int pieceCode)
    {
        Util.Log("Adding double for declaration... " + Util.LogCardNumberAndColor(pieceCode));
        var pieceObject = Instantiate(Overlord.PrefabData.PiecePrefab);
        pieceObject.transform.SetParent(ScrollRect.content);
        pieceObject.transform.localPosition = Vector3.zero;
        pieceObject.transform.localScale = Vector3.one;
        // Removes the ReorderableListElement component if present, so the piece is not a
        // reorderable list element. A Button is added to handle clicks instead.
        pieceObject.RemoveComponentIfExists<ReorderableListElement>();
        PieceScript _script = pieceObject.GetComponent<PieceScript>();
        Button pieceButton = pieceObject.AddComponent<Button>();
        // The lambda captures this piece's script, so each button declares its own piece.
        pieceButton.onClick.AddListener(() => OnDeclarePieceClick(_script));
        _script.PieceCode = pieceCode;
        DoublesList.Add(_script);
    }

    private void OnDeclarePieceClick(PieceScript pieceScript)
    {
        Overlord.Instance.SendRequestDeclareDoubles(pieceScript);
        // The piece is removed locally right after the request is sent, without waiting for a
        // reply.
        RemovePiece(pieceScript);
        LocalEventDispatcher.DispatchEvent_PlayOneShotSound(Overlord.AudioData.Tap_SoundKey);
    }

    private void RemovePiece(PieceScript pieceScript)
    {
        Destroy(pieceScript.gameObject);
        if (DoublesList.Contains(pieceScript)) {
            DoublesList.Remove(pieceScript);
        }
    }

    public void Hide()
    {
        Util.HideObject(ImagesContainer.gameObject);
        Util.HideObject(TextsContainer.gameObject);
        Visible = false;
    }

    public void Show()
    {
        if (!Visible) {
            // The board shrinks only when the zone goes from hidden to visible. Hide does not
            // enlarge it again.
            GameGUI.Instance.ShrinkBoard();
        }
        Util.ShowObject(ImagesContainer.gameObject);
        Util.ShowObject(TextsContainer.gameObject);
        Visible = true;
    }

    public void ActivateRefuseButton()
    {
        RefuseButtonTextPair.Show();
    }

    public void DeActivateRefuseButton()
    {
        RefuseButtonTextPair.Hide();
    }

    public void ClearDoubles()
    {
        if ((DoublesList != null) && DoublesList.Any()) {
            for (int i = 0; i < DoublesList.Count; i++) {
                Destroy(DoublesList[i].gameObject);
            }
            DoublesList.Clear();
        }

        // Counts reset to 0, but the zone's visibility and the refuse button are left as they are.
        BigDoubles = 0;
        SmallDoubles = 0;
    }

    public void AnimateVertical(float toPosition, float defaultAnimSpeed)
    {
        ImagesContainer.DOAnchorPosY(toPosition, defaultAnimSpeed).SetEase(Ease.InOutQuint);
        TextsContainer.DOAnchorPosY(toPosition, defaultAnimSpeed).SetEase(Ease.InOutQuint);
    }
}
