/*
 * Manages a scrollable zone of meld lines. PopulateMeldZone instantiates a MeldLine from the
 * prefab under the scroll content for one list of piece codes and records it in MeldLineList. It
 * then widens the content to the longest line and sets its height from the row count.
 * LongestMeldLineListCount is the shared width factor: populate, drops into a line and
 * ResizeContainer raise it, and Clear resets it. Start caches the content CanvasGroup and
 * RectTransform that the sizing and raycast toggling rely on, and Hide and Show switch the parent
 * object and the points window together.
 */
using System;
using System.Collections.Generic;
using RektTransform;
using SRF;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

using Image = UnityEngine.UI.Image;

public class MeldZoneScript : MonoBehaviour {
    public List<MeldLine> _meldLineList;
    public ScrollRect ScrollZone;
    public LayoutElement MeldLinePrefab;
    public PointsWindow CurrentPointsWindow;
    /// <summary>
    /// Width factor in pieces; it starts at 1 and only grows, except in Clear, which sets it to 0.
    /// </summary>
    private int LongestMeldLineListCount = 1;
    private CanvasGroup _contentCanvasGroup;
    private RectTransform _contentRectTransform;
    private UserHolder _UserHolder;
    public bool Visible;

    public UserHolder UserHolder {
        get { return _UserHolder; }
        set { _UserHolder = value; }
    }

    public List<MeldLine> MeldLineList {
        get { return _meldLineList; }
        set { _meldLineList = value; }
    }

    private void Awake() {
        // On screens 854 pixels wide or narrower, the scroll view uses elastic movement.
        if (Screen.width <= (854f)) {
            ScrollZone.movementType = ScrollRect.MovementType.Elastic;
        }

        // Replaces any list assigned in the inspector with an empty one.
        MeldLineList = new List<MeldLine>();
    }

    private void Start() {
        // The zone starts hidden and stays so until PopulateMeldZone calls Show.
        Hide();
        _contentCanvasGroup = ScrollZone.content.GetComponent<CanvasGroup>();
        _contentRectTransform = ScrollZone.content.GetComponent<RectTransform>();

        // The event payload is cast to bool and decides whether the content blocks raycasts.
        EventManager.AddEventListener(EventManager.TOGGLE_CANVAS_GROUPS, OnToggleCanvas);
    }

    public void Hide() {
        Visible = false;
        CurrentPointsWindow.Hide();
        transform.parent.gameObject.SetActive(false);
    }

    public void Show() {
        Visible = true;
        CurrentPointsWindow.Show();
        transform.parent.gameObject.SetActive(true);
    }

    private void OnToggleCanvas(object arg0) {
        _contentCanvasGroup.blocksRaycasts = (bool) arg0;
    }

    /// <summary>
    /// Runs when a piece is dropped into a line; the container widens only when the target line is
    /// now the longest, and the magnifier and canvas-group toggles are switched off in every case.
    /// </summary>
    private void OnElementDropped(ReorderableList.ReorderableListEventStruct eventStruct) {
        if ((eventStruct.ToList as MeldLine).Pieces.Count > LongestMeldLineListCount) {
            LongestMeldLineListCount = (eventStruct.ToList as MeldLine).Pieces.Count;

            CorrectContainerWidth(LongestMeldLineListCount);
        }

        LocalEventDispatcher.DispatchEvent_ToggleMagnifyingGlass(false);
        LocalEventDispatcher.DispatchEvent_ToggleCanvasGroups(false);
    }

    public void CorrectContainerWidth(int count) {
        Util.Log("Correct ImagesContainer Width: factor: " + count);
        if (_contentRectTransform != null) {
            // Content is one piece wider than the longest line: a count of 3 gives 4 *
            // PIECE_WIDTH, and 0 gives one piece width. Before Start caches the transform, nothing
            // is resized.
            _contentRectTransform.SetWidth((count + 1) * DataValues.PIECE_WIDTH);
        }
    }

    public void ResizeContainer() {
        Util.Log("MeldZoneResize... ");
        CorrectContainerWidth(GetLongestMeldLineListCount());
    }

    private void CorrectContainerHeight(int rowCount) {
        // Height is the row count times the prefab's preferred height, so 3 rows give three prefab
        // heights.
        _contentRectTransform.SetHeight(rowCount * MeldLinePrefab.preferredHeight);
    }

    /// <summary>
    /// Each element of the list is a piece code that is cast to int and appended to the new line
    /// through Populate, in list order.
    /// </summary>
    public MeldLine PopulateMeldZone(System.Collections.ArrayList meldLineArrayList) {
        if (!Visible) {
            Show();
        }

        GameObject meldLineGameObj = Instantiate(MeldLinePrefab.gameObject);
        meldLineGameObj.transform.SetParent(ScrollZone.content);
        meldLineGameObj.transform.ResetLocal();
        MeldLine meldLine = meldLineGameObj.GetComponent<MeldLine>();
        System.Text.StringBuilder sb = new System.Text.StringBuilder("PopulateMeldZone - Meld: ");
        for (int i = 0; i < meldLineArrayList.Count; i++) {
            meldLine.IsDraggable = false;
            meldLine.DraggableArea = (RectTransform) Overlord.Instance.MainGameCanvas.transform;
            meldLine.OnElementDropped.AddListener(OnElementDropped);
            meldLine.Populate((int) meldLineArrayList[i]);
            sb.Append(Util.LogCardNumberAndColor((int) meldLineArrayList[i], true));
        }

        // The line's own background stops receiving raycasts once it is filled.
        meldLine.ImageComponent.raycastTarget = false;
        meldLine.UserHolder = UserHolder;
        meldLine.Resize();

        MeldLineList.Add(meldLine);
        sb.Append(" in MeldLineList[" + (MeldLineList.Count - 1) + "]");

        // Width only grows here; a line shorter than the current longest leaves the width as it
        // is.
        if (LongestMeldLineListCount < meldLineArrayList.Count) {
            LongestMeldLineListCount = meldLineArrayList.Count;
            CorrectContainerWidth(LongestMeldLineListCount);
        }

        CorrectContainerHeight(MeldLineList.Count);
        // A vertical normalized position of 0 scrolls to the bottom edge of the content.
        ScrollZone.verticalNormalizedPosition = 0.0f;
        Util.Log(sb);

        return meldLine;
    }

    /// <summary>
    /// Destroys every line object, scrolls back to the top-left, shrinks the content to one row and
    /// half a piece wide, and hides the zone.
    /// </summary>
    public void Clear() {
        for (int i = 0; i < MeldLineList.Count; i++) {
            Destroy(MeldLineList[i].gameObject);
        }

        // With the factor at 0, the next populate with any non-empty list resets the width.
        LongestMeldLineListCount = 0;

        ScrollZone.horizontalNormalizedPosition = 0;
        ScrollZone.verticalNormalizedPosition = 1;

        CorrectContainerWidth(0);
        CorrectContainerHeight(1);
        MeldLineList.Clear();
        // Overrides the width of one piece set just above with half a piece.
        _contentRectTransform.SetWidth(DataValues.PIECE_WIDTH / 2f);

        Hide();
    }

    public void RemoveMeldLine(MeldLine meldLine) {
        // Uses Unity's object truthiness, so an already-destroyed object is not destroyed again.
        if (meldLine.gameObject) {
            Destroy(meldLine.gameObject);
        }

        // Removes the entry even when the object itself was already gone.
        if (MeldLineList.Contains(meldLine)) {
            MeldLineList.Remove(meldLine);
        }
    }

    public int GetMeldsCount() {
        return MeldLineList.Count;
    }

    /// <summary>
    /// Raises the factor to the longest current line but never lowers it, so removing the longest
    /// line keeps the old width.
    /// </summary>
    private int GetLongestMeldLineListCount() {
        for (int i = 0; i < MeldLineList.Count; i++) {
            if (LongestMeldLineListCount < MeldLineList[i].Pieces.Count) {
                LongestMeldLineListCount = MeldLineList[i].Pieces.Count;
            }
        }

        return LongestMeldLineListCount;
    }

    /// <summary>
    /// Returns the line at the index, or null after reporting to Bugsnag when the list is null or
    /// empty, the index is not below the count, or the entry is null.
    /// </summary>
    public MeldLine GetMeldLine(int meldIndex) {
        if (MeldLineList != null && MeldLineList.Count > 0) {
            if (MeldLineList.Count > meldIndex) {
                if (MeldLineList[meldIndex] != null) {
                    return MeldLineList[meldIndex];
                }

                Overlord.NotifyBugsnag(new NullReferenceException($"MeldLine[{meldIndex}] is null!"));
                return null;
            }

            Overlord.NotifyBugsnag(new ArgumentException($"Meld Index is greater than MeldLineList Count..."));
            return null;
        }

        Overlord.NotifyBugsnag(new NullReferenceException($"MeldLineList is null or empty and the server is trying to populate it!"));
        return null;
    }
}
