using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Presses its object in while the pointer is down and springs it back on release, only while
/// Interactable.
/// </summary>
public class ScaleTweenOnClick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private const float PressedScale = 0.9f;
    private const float TweenTime = 0.1f;

    public bool Interactable = true;

    private Vector3 _restingScale = Vector3.one;
    private bool _pressed;

    private void Awake()
    {
        _restingScale = transform.localScale;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!Interactable)
            return;
        _pressed = true;
        transform.DOKill();
        transform.DOScale(_restingScale * PressedScale, TweenTime);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // A press always springs back, even if Interactable was cleared while it was held.
        if (!_pressed)
            return;
        _pressed = false;
        transform.DOKill();
        transform.DOScale(_restingScale, TweenTime).SetEase(Ease.OutBack);
    }
}
