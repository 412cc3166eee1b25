/*
 * Room entry for a tweened scroll list. A pointer-up counts as a click only when the pointer went
 * down on this entry and no drag began in between, so scrolling does not select rooms. The scroll
 * area can send the entry forward or backward, which turns its click scale tween on or off and
 * grows or shrinks Child.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TweenedRoomScrollButton : RoomEntry, IPointerDownHandler, IBeginDragHandler, IPointerUpHandler, ITweenedScrollButton {
    public RectTransform Child;
    public bool Interractable = true;
    public bool PointerDown;
    bool _enlarged;

    ScaleTweenOnClick _scaleTween;
    LayoutElement _layoutElement;

    public int IndexPositionInScrollArea { get; set; }

    public LayoutElement LayoutElement { get { if (_layoutElement == null) { _layoutElement = GetComponent<LayoutElement>(); }; return _layoutElement; } set { _layoutElement = value; } }
    /// <summary>
    /// Adds a ScaleTweenOnClick when the object lacks one.
    /// </summary>
    public ScaleTweenOnClick ScaleTween { get { if (_scaleTween == null) { _scaleTween = GetComponent<ScaleTweenOnClick>(); if (_scaleTween == null) { _scaleTween = gameObject.AddComponent<ScaleTweenOnClick>(); } }; return _scaleTween; } set { _scaleTween = value; } }

    public void Awake() {
        // The click scale effect stays off until SendForward.
        ScaleTween.Interactable = false;
    }

    void Update() {

    }

    public void InvokeCallback() {
        CallClick();
    }

    public void SetPointerDownFalse() {
        PointerDown = false;
    }

    public void SendForward() {
        ScaleTween.Interactable = true;
        if (Child != null && !_enlarged) {
            // Adds 0.2 to the scale over 0.5 s. The _enlarged flag stops repeated calls from
            // stacking, so a scale of 1 becomes 1.2 once and SendBackward returns it to 1.
            Child.DOBlendableScaleBy(new Vector3(0.2f, 0.2f), 0.5f).SetEase(Ease.OutBack);
            _enlarged = true;
        }
    }
    public void SendBackward() {
        ScaleTween.Interactable = false;
        if (Child != null && _enlarged) {
            Child.DOBlendableScaleBy(new Vector3(-0.2f, -0.2f), 0.5f).SetEase(Ease.OutBack);
            _enlarged = false;
        }
    }

    public void SetIndexPositionInScrollArea(int i) {
        IndexPositionInScrollArea = i;
    }

    /// <summary>
    /// Left empty so a click is not dispatched twice; clicks come only from OnPointerUp.
    /// </summary>
    public override void OnPointerClick(PointerEventData eventData) {
    }

    public void OnPointerDown(PointerEventData eventData) {
        if (!Interractable) {
            return;
        }
        PointerDown = true;
    }

    public void OnPointerUp(PointerEventData eventData) {
        if (!Interractable) {
            return;
        }
        // OnBeginDrag or SetPointerDownFalse clears PointerDown, so a drag after the press cancels
        // the click.
        if (PointerDown) {
            InvokeCallback();
        }
    }

    public void OnBeginDrag(PointerEventData eventData) {
        PointerDown = false;
    }

    public LayoutElement GetLayoutElement() {
        return LayoutElement;
    }

    public GameObject GetGameObject() {
        return gameObject;
    }
}
