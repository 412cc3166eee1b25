/*
 * Timer view that can be moved or slid vertically and returned to where it sat at Awake. Its
 * animation and update overrides only forward to TimerView.
 */
using DG.Tweening;
using UnityEngine;

public class GlobalTimerView : TimerView
{
    private Vector3 _startingPosition;

    protected override void Awake()
    {
        base.Awake();
        // Captured after base.Awake; ResetToStartingPosition and AnimateVertical_ToStartingPos go
        // back to this anchored position.
        _startingPosition = RectTransform.anchoredPosition;
    }

    private void Update()
    {
    }

    public void SetPosition(Vector2 position)
    {
        RectTransform.anchoredPosition = position;
    }

    /// <summary>
    /// The Vector3 converts to the anchored Vector2, so its z is dropped.
    /// </summary>
    public void SetPosition(Vector3 position)
    {
        RectTransform.anchoredPosition = position;
    }

    public void ResetToStartingPosition()
    {
        SetPosition(_startingPosition);
    }

    public override void OnUpdate(float timeRemaining)
    {
        base.OnUpdate(timeRemaining);
    }

    public override void AnimateIn(System.Action onComplete)
    {
        base.AnimateIn(onComplete);
    }

    public override void AnimateOut(System.Action onComplete)
    {
        base.AnimateOut(onComplete);
    }

    internal void AnimateVertical(float toPosition, float animSpeed)
    {
        // animSpeed is the tween duration in seconds.
        RectTransform.DOAnchorPosY(toPosition, animSpeed).SetEase(Ease.InOutQuint);
    }

    public void AnimateVertical_ToStartingPos()
    {
        AnimateVertical(_startingPosition.y, .5f);
    }
}
