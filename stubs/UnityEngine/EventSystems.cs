// Stand-in for Unity's UnityEngine.EventSystems: UIBehaviour, EventSystem, pointer event data, the handler interfaces
// (Engine.Tap sends down, up, click and exit) and the input modules whose pointer data the game reads.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Imitates Unity's event-system types: the first enabled EventSystem becomes current, and the
    /// touch module keeps one pointer data per finger, updated from each touch.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour
    {
        /// <summary>The enabled event system (the first one enabled), or null.</summary>
        public static EventSystem current { get; set; }

        protected override void OnEnable()
        {
            if (current == null) current = this;
        }

        protected override void OnDisable()
        {
            // Here current becomes null even if another system is still enabled, whereas in Unity
            // the next enabled one takes over.
            if (current == this) current = null;
        }
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system is ignored here, whereas Unity's BaseEventData keeps it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public int pointerId { get; set; }
        public InputButton button { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        /// <summary>Time.unscaledTime of the last press.</summary>
        public float clickTime { get; set; }
        public bool dragging { get; set; }

        public bool IsPointerMoving() { return delta.sqrMagnitude > 0f; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public abstract class BaseInputModule : UIBehaviour
    {
    }

    /// <summary>Keeps the pointer data per pointer id (Engine.Tap stores its press under kMouseLeftId).</summary>
    public abstract class PointerInputModule : BaseInputModule
    {
        public const int kMouseLeftId = -1;

        [System.NonSerialized] protected internal Dictionary<int, PointerEventData> m_PointerData = new Dictionary<int, PointerEventData>();

        /// <summary>The data of a touch's finger (made on first use), brought up to date with the touch.</summary>
        protected PointerEventData GetTouchPointerEventData(Touch input, out bool pressed, out bool released)
        {
            PointerEventData data;
            bool created = !m_PointerData.TryGetValue(input.fingerId, out data);
            if (created)
            {
                data = new PointerEventData(EventSystem.current) { pointerId = input.fingerId, position = input.position };
                m_PointerData.Add(input.fingerId, data);
            }
            pressed = created || input.phase == TouchPhase.Began;
            released = input.phase == TouchPhase.Canceled || input.phase == TouchPhase.Ended;
            data.delta = pressed ? Vector2.zero : input.position - data.position;
            // Unity also raycasts from the touch at this point; this stub casts no ray.
            data.position = input.position;
            data.button = PointerEventData.InputButton.Left;
            return data;
        }
    }

    public class StandaloneInputModule : PointerInputModule
    {
    }
}
