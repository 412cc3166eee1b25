/*
 * Generic button for a tweened scroll list. It fires ButtonDelegate on pointer-up only when the
 * press did not turn into a drag, in place of the base class's click handling. Being sent forward
 * enables its click scale tween and enlarges Child. Showing or hiding it also makes the lobby
 * scroll area reset its buttons.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[Serializable]
[RequireComponent(typeof (ScaleTweenOnClick))]
public class TweenedScrollButton : ButtonScript, IPointerDownHandler, IBeginDragHandler, IPointerUpHandler, ITweenedScrollButton {
    public RectTransform Child;
    public bool Interractable = true;
    [HideInInspector]
    public bool PointerDown;
    LayoutElement _layoutElement;
    bool _enlarged;
    public bool Visible = true;
    RectTransform _rect;
    ScaleTweenOnClick _scaleTween;

    public LayoutElement LayoutElement { get { if (_layoutElement == null) { _layoutElement = GetComponent<LayoutElement>(); }; return _layoutElement; } set { _layoutElement = value; } }
    public RectTransform RectTransform { get { if (_rect == null) { _rect = GetComponent<RectTransform>(); }; return _rect; } set { _rect = value; } }
    /// <summary>
    /// RequireComponent keeps a ScaleTweenOnClick on the object in the editor, but the getter still
    /// adds one if it is missing.
    /// </summary>
    public ScaleTweenOnClick ScaleTween { get { if (_scaleTween == null) { _scaleTween = GetComponent<ScaleTweenOnClick>(); if (_scaleTween == null) { _scaleTween = gameObject.AddComponent<ScaleTweenOnClick>(); } }; return _scaleTween; } set { _scaleTween = value; } }
    public int IndexPositionInScrollArea { get; set; }

    /// <summary>
    /// An empty override, so the base class's click handling does not run and the delegate runs
    /// only from OnPointerUp.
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
        // A press that turned into a drag has had PointerDown cleared by OnBeginDrag, so nothing
        // fires.
        if (PointerDown) {
            InvokeCallback();
        }
    }

    public void InvokeCallback() {
        // If no delegate is assigned, the press does nothing.
        if (ButtonDelegate != null) {
            ButtonDelegate();
        }
    }

    void Log(object _obj) {
        Util.Log(name + " " + _obj);
    }

    public void OnBeginDrag(PointerEventData eventData) {
        PointerDown = false;
    }

    public void SetPointerDownFalse() {
        PointerDown = false;
    }

    public void SendForward() {
        ScaleTween.Interactable = true;
        // Adds 0.2 to the scale over 0.5 s only once. With _enlarged, a scale of 1 becomes 1.2 and
        // SendBackward brings it back to 1.
        if (Child != null && !_enlarged) {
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

    public LayoutElement GetLayoutElement() {
        return LayoutElement;
    }

    public GameObject GetGameObject() {
        return gameObject;
    }

    public override void Start() {
        base.Start();

    }

    public override void Awake() {
        // Turned off before the base Awake, so the scale effect stays inactive until SendForward.
        ScaleTween.Interactable = false;
        base.Awake();
    }

    public void Hide() {
        Util.HideObject(gameObject);
        // Needs MainMenuGUI.Instance with a lobby screen in place. The scroll area resets its
        // buttons after the visibility change.
        MainMenuGUI.Instance.LobbyScreen.LobbyScrollArea.ResetButtons();
    }

    public void Show() {
        Util.ShowObject(gameObject);
        MainMenuGUI.Instance.LobbyScreen.LobbyScrollArea.ResetButtons();
    }
}
