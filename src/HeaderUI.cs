using DG.Tweening;
using UnityEngine;

/// <summary>
/// The shop's section header graphic, which slides to the button of the section on show.
/// </summary>
public class HeaderUI : MonoBehaviour
{
    private const float MOVE_SECONDS = 0.3f;

    private RectTransform _rectTransform;

    public RectTransform rectTransform
    {
        get
        {
            if (_rectTransform == null)
                _rectTransform = GetComponent<RectTransform>();
            return _rectTransform;
        }
    }

    /// <summary>
    /// Slides to the world position; a new move replaces one still running.
    /// </summary>
    public void GoTo(Vector3 position)
    {
        rectTransform.DOKill();
        rectTransform.DOMove(position, MOVE_SECONDS).SetEase(Ease.OutQuad);
    }
}
