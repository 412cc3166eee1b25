// Stand-in for Unity UI Extensions' UnityEngine.UI.Extensions.ReorderableList: a list whose Content children can be dragged to other lists, with grabbed/dropped/added/removed events and the host-side Drag hook.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    public class ReorderableList : MonoBehaviour
    {
        [Serializable]
        public struct ReorderableListEventStruct
        {
            public GameObject DroppedObject;
            public ReorderableList FromList;
            public int FromIndex;
            public ReorderableList ToList;
            public int ToIndex;
            /// <summary>The dragged element's PieceScript (null when the element is not a piece).</summary>
            public PieceScript PieceScript;
        }

        [Serializable]
        public class ReorderableListHandler : UnityEvent<ReorderableListEventStruct>
        {
        }

        [SerializeField]
        private RectTransform _content;

        public RectTransform DraggableArea;
        public bool IsDraggable = true;
        public bool IsDropable = true;

        public ReorderableListHandler OnElementGrabbed = new ReorderableListHandler();
        public ReorderableListHandler OnElementDropped = new ReorderableListHandler();
        public ReorderableListHandler OnElementAdded = new ReorderableListHandler();
        public ReorderableListHandler OnElementRemoved = new ReorderableListHandler();

        /// <summary>The transform whose children are the list's elements; the list's own RectTransform unless set.</summary>
        public RectTransform Content
        {
            get
            {
                if (_content == null)
                    _content = GetComponent<RectTransform>();
                return _content;
            }
            set { _content = value; }
        }

        /// <summary>Gives every element already in Content its ReorderableListElement, bound to this list.</summary>
        public virtual void Awake()
        {
            for (int i = 0; i < Content.childCount; i++)
                InitElement(Content.GetChild(i).gameObject);
        }

        private ReorderableListElement InitElement(GameObject element)
        {
            ReorderableListElement handle = element.GetComponent<ReorderableListElement>();
            if (handle == null)
                handle = element.AddComponent<ReorderableListElement>();
            handle.Init(this);
            return handle;
        }

        /// <summary>
        /// Host-side drag and drop. The list whose Content holds the element raises OnElementGrabbed; when the
        /// target takes drops the element moves into target.Content at index (-1 or past the end = last) and
        /// the target raises OnElementDropped (then OnElementRemoved on the source and OnElementAdded on the
        /// target when they differ). A refused drop puts the element back and the source raises OnElementDropped.
        /// </summary>
        public static void Drag(GameObject element, ReorderableList target, int index = -1)
        {
            if (element == null)
                throw new ArgumentNullException(nameof(element));
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            ReorderableList source = ListHolding(element);
            if (source == null)
            {
                Debug.Log("ReorderableList.Drag: " + element.name + " is not in a reorderable list");
                return;
            }
            ReorderableListElement handle = element.GetComponent<ReorderableListElement>();
            // Children that arrived after Awake get their element the way the list's content watcher would.
            if (handle == null)
                handle = source.InitElement(element);
            if (!source.IsDraggable || !handle.enabled)
            {
                Debug.Log("ReorderableList.Drag: " + element.name + " cannot be dragged from " + source.name);
                return;
            }

            ReorderableListEventStruct args = new ReorderableListEventStruct
            {
                DroppedObject = element,
                FromList = source,
                FromIndex = element.transform.GetSiblingIndex(),
                PieceScript = element.GetComponent<PieceScript>()
            };
            source.OnElementGrabbed.Invoke(args);

            if (!target.TakesDrops())
            {
                Debug.Log("ReorderableList.Drag: " + target.name + " does not take drops; " + element.name + " goes back");
                args.ToList = source;
                args.ToIndex = args.FromIndex;
                source.OnElementDropped.Invoke(args);
                return;
            }

            Transform content = target.Content;
            element.transform.SetParent(content, false);
            int last = content.childCount - 1;
            args.ToList = target;
            args.ToIndex = index < 0 || index > last ? last : index;
            element.transform.SetSiblingIndex(args.ToIndex);
            handle.Init(target);

            target.OnElementDropped.Invoke(args);
            if (target != source)
            {
                source.OnElementRemoved.Invoke(args);
                target.OnElementAdded.Invoke(args);
            }
        }

        private static ReorderableList ListHolding(GameObject element)
        {
            Transform parent = element.transform.parent;
            for (Transform t = parent; t != null; t = t.parent)
            {
                ReorderableList list = t.GetComponent<ReorderableList>();
                if (list != null && list.Content == parent)
                    return list;
            }
            return null;
        }

        // A pointer drop lands only on an active, droppable list that the raycast reaches: its own Image
        // must be a raycast target and no CanvasGroup above it may block raycasts.
        private bool TakesDrops()
        {
            if (!IsDropable || !isActiveAndEnabled)
                return false;
            Image image = GetComponent<Image>();
            if (image != null && !image.raycastTarget)
                return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && !group.blocksRaycasts)
                    return false;
            }
            return true;
        }
    }
}
