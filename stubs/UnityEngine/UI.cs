// Stand-in for Unity's UI (UnityEngine.UI: Graphic, Image, Selectable, Button, Scrollbar, ScrollRect, LayoutElement,
// ContentSizeFitter, Dropdown; UnityEngine: Canvas, CanvasGroup). Nothing is drawn: components keep their state, a
// Button click invokes onClick, a ScrollRect's normalized position moves its content.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
    }

    /// <summary>Group settings for an object and its children (a Selectable below a non-interactable group is not
    /// interactable).</summary>
    public sealed class CanvasGroup : Behaviour
    {
        float _alpha = 1f;

        public float alpha { get { return _alpha; } set { _alpha = Mathf.Clamp01(value); } }
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        /// <summary>Interactable, and no enabled CanvasGroup on it or above it says otherwise.</summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.interactable) return false;
                }
            }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return _onClick; } set { _onClick = value; } }

        /// <summary>A left click invokes onClick when the button is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (!IsActive() || !IsInteractable()) return;
            _onClick.Invoke();
        }
    }

    public class Scrollbar : Selectable
    {
    }

    /// <summary>A scroll view: the normalized positions (0..1) move the content within the viewport (content anchored
    /// at its top left); onValueChanged is raised in LateUpdate when the content has moved or changed size, as in
    /// Unity.</summary>
    public class ScrollRect : UIBehaviour
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        ScrollRectEvent _onValueChanged = new ScrollRectEvent();
        [NonSerialized] Vector2 _prevPosition, _prevContentSize, _prevViewSize;

        public RectTransform content { get; set; }
        /// <summary>The visible area; the scroll view's own rect when not set.</summary>
        public RectTransform viewport { get; set; }
        public MovementType movementType { get; set; } = MovementType.Elastic;
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
        public ScrollRectEvent onValueChanged { get { return _onValueChanged; } set { _onValueChanged = value; } }

        RectTransform ViewRect { get { return viewport != null ? viewport : transform as RectTransform; } }

        /// <summary>How much of the content lies outside the view along an axis (0 when it fits).</summary>
        float Hidden(int axis)
        {
            if (content == null || ViewRect == null) return 0f;
            return Mathf.Max(0f, content.rect.size[axis] * (axis == 0 ? content.localScale.x : content.localScale.y) - ViewRect.rect.size[axis]);
        }

        public float horizontalNormalizedPosition
        {
            get { float h = Hidden(0); return h > 0f ? -content.anchoredPosition.x / h : 0f; }
            set { SetPosition(0, -value * Hidden(0)); }
        }

        public float verticalNormalizedPosition
        {
            get { float h = Hidden(1); return h > 0f ? 1f - content.anchoredPosition.y / h : 1f; }
            set { SetPosition(1, (1f - value) * Hidden(1)); }
        }

        void SetPosition(int axis, float position)
        {
            if (content == null) return;
            Vector2 p = content.anchoredPosition;
            p[axis] = position;
            content.anchoredPosition = p;
        }

        protected override void OnEnable() { RememberState(); }

        void RememberState()
        {
            if (content == null) return;
            _prevPosition = content.anchoredPosition;
            _prevContentSize = content.rect.size;
            _prevViewSize = ViewRect.rect.size;
        }

        void LateUpdate()
        {
            if (content == null) return;
            if (content.anchoredPosition != _prevPosition || content.rect.size != _prevContentSize || ViewRect.rect.size != _prevViewSize)
            {
                RememberState();
                _onValueChanged.Invoke(new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition));
            }
        }
    }

    public class LayoutElement : UIBehaviour
    {
        public float preferredWidth { get; set; } = -1f;
        public float preferredHeight { get; set; } = -1f;
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }

        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }
    }

    /// <summary>A click lists the options as objects named "Item i: text" under a "Dropdown List"; a click on one
    /// picks it (value) and closes the list, as in Unity.</summary>
    public class Dropdown : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] string m_Text;

            public OptionData(string text) { m_Text = text; }

            public string text { get { return m_Text; } set { m_Text = value; } }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        List<OptionData> _options = new List<OptionData>();
        DropdownEvent _onValueChanged = new DropdownEvent();
        int _value;

        public List<OptionData> options { get { return _options; } set { _options = value; } }
        public DropdownEvent onValueChanged { get { return _onValueChanged; } set { _onValueChanged = value; } }

        /// <summary>Clamped to the options; setting another number invokes onValueChanged, as in Unity.</summary>
        public int value
        {
            get { return _value; }
            set
            {
                if (value == _value || _options.Count == 0) return;
                _value = Mathf.Clamp(value, 0, _options.Count - 1);
                _onValueChanged.Invoke(_value);
            }
        }

        public void AddOptions(List<string> options)
        {
            foreach (string option in options) _options.Add(new OptionData(option));
        }

        public void ClearOptions()
        {
            _options.Clear();
            _value = 0;
        }

        GameObject _list;

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable() || _list != null) return;
            _list = new GameObject("Dropdown List", typeof(RectTransform));
            _list.transform.SetParent(transform, false);
            for (int i = 0; i < _options.Count; i++)
            {
                GameObject item = new GameObject("Item " + i + ": " + _options[i].text, typeof(RectTransform));
                item.transform.SetParent(_list.transform, false);
                DropdownItem handler = item.AddComponent<DropdownItem>();
                handler._dropdown = this;
                handler._index = i;
            }
        }

        internal void Pick(int index)
        {
            value = index;
            Destroy(_list);
            _list = null;
        }
    }

    /// <summary>One option of an open Dropdown's list; a click picks it.</summary>
    public class DropdownItem : MonoBehaviour, IPointerClickHandler
    {
        internal Dropdown _dropdown;
        internal int _index;

        public void OnPointerClick(PointerEventData eventData) { _dropdown.Pick(_index); }
    }
}
