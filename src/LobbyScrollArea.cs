using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby's sideways scrolling list of buttons. The visible buttons are numbered in order; the
/// one nearest the scroll position comes forward and the others go back.
/// </summary>
public class LobbyScrollArea : MonoBehaviour
{
    public ScrollRect ScrollRect;

    private readonly List<ITweenedScrollButton> _buttons = new List<ITweenedScrollButton>();
    private int _currentIndex;

    private void Awake()
    {
        ScrollRect.onValueChanged.AddListener(OnScroll);
    }

    private void Start()
    {
        ResetButtons();
    }

    /// <summary>
    /// Collects the active buttons of the list's content, numbers them, cancels any press in
    /// progress and brings the current one forward.
    /// </summary>
    public void ResetButtons()
    {
        _buttons.Clear();
        Transform content = ScrollRect.content;
        for (int i = 0; i < content.childCount; i++)
        {
            GameObject child = content.GetChild(i).gameObject;
            if (!child.activeSelf)
                continue;
            ITweenedScrollButton button = child.GetComponent<ITweenedScrollButton>();
            if (button != null)
                _buttons.Add(button);
        }

        _currentIndex = Mathf.Clamp(_currentIndex, 0, Mathf.Max(0, _buttons.Count - 1));
        for (int i = 0; i < _buttons.Count; i++)
        {
            _buttons[i].SetIndexPositionInScrollArea(i);
            _buttons[i].SetPointerDownFalse();
        }
        FocusCurrent();
    }

    /// <summary>
    /// The horizontal scroll position 0..1 picks the button at the same share of the list.
    /// </summary>
    private void OnScroll(Vector2 position)
    {
        if (_buttons.Count < 2)
            return;
        int index = Mathf.RoundToInt(Mathf.Clamp01(position.x) * (_buttons.Count - 1));
        if (index == _currentIndex)
            return;
        _currentIndex = index;
        FocusCurrent();
    }

    private void FocusCurrent()
    {
        for (int i = 0; i < _buttons.Count; i++)
        {
            if (i == _currentIndex)
            {
                Util.Log("LobbyScrollArea: focus " + _buttons[i].GetGameObject().name);
                _buttons[i].SendForward();
            }
            else
            {
                _buttons[i].SendBackward();
            }
        }
    }
}
