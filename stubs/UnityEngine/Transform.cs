// Stand-in for Unity's UnityEngine.Transform and RectTransform: the object hierarchy. World position (and rotation) is
// the plain sum of the local values up the parents; a RectTransform's anchoredPosition is its local x/y and its rect is
// sizeDelta around its middle.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal readonly List<Transform> _children = new List<Transform>();
        Vector3 _localPosition;
        Vector3 _localEulerAngles;
        Vector3 _localScale = Vector3.one;

        protected internal Transform() { }

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.position + _localPosition; }
            set { _localPosition = _parent == null ? value : value - _parent.position; }
        }

        /// <summary>World rotation in degrees (0..360 each), the plain sum of the local angles up the parents.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                Vector3 e = WorldEuler;
                return new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z));
            }
            set { _localEulerAngles = _parent == null ? value : value - _parent.WorldEuler; }
        }

        Vector3 WorldEuler { get { return _parent == null ? _localEulerAngles : _parent.WorldEuler + _localEulerAngles; } }

        static float Wrap(float degrees)
        {
            degrees %= 360f;
            return degrees < 0f ? degrees + 360f : degrees;
        }

        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

        Vector3 LossyScale { get { return _parent == null ? _localScale : Vector3.Scale(_parent.LossyScale, _localScale); } }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        /// <summary>Moves this object under parent (last child); with worldPositionStays the world values are kept.
        /// Objects that become active or inactive through the move get OnEnable/OnDisable.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == _parent || _destroyed) return;
            for (Transform t = parent; t != null; t = t._parent)
            {
                if (t != this) continue;
                Debug.LogError("Cannot set the parent of " + name + " to itself or to one of its children.");
                return;
            }
            Vector3 worldPosition = position, worldEuler = WorldEuler, worldScale = LossyScale;
            List<GameObject> subtree = Engine.Subtree(_gameObject);
            if (_parent != null) _parent._children.Remove(this);
            _parent = parent;
            if (parent != null) parent._children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                _localEulerAngles = parent == null ? worldEuler : worldEuler - parent.WorldEuler;
                Vector3 p = parent != null ? parent.LossyScale : Vector3.one;
                _localScale = new Vector3(p.x != 0f ? worldScale.x / p.x : _localScale.x,
                    p.y != 0f ? worldScale.y / p.y : _localScale.y, p.z != 0f ? worldScale.z / p.z : _localScale.z);
            }
            Engine.SyncActive(subtree);
        }

        /// <summary>Takes over other's local values (asWorld: its world values, for a root).</summary>
        internal void CopyFrom(Transform other, bool asWorld)
        {
            _localPosition = asWorld ? other.position : other._localPosition;
            _localEulerAngles = asWorld ? other.WorldEuler : other._localEulerAngles;
            _localScale = asWorld ? other.LossyScale : other._localScale;
        }

        public int childCount { get { return _children.Count; } }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= _children.Count) throw new UnityException("Transform child out of bounds");
            return _children[index];
        }

        /// <summary>The child with this name (or the descendant at a path "a/b"), inactive ones included.</summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                current = current._children.Find(child => child.name == part);
                if (current == null) return null;
            }
            return current;
        }

        public int GetSiblingIndex() { return _parent != null ? _parent._children.IndexOf(this) : Engine.RootIndex(this); }

        public void SetSiblingIndex(int index)
        {
            if (_parent == null) return;
            _parent._children.Remove(this);
            _parent._children.Insert(Mathf.Clamp(index, 0, _parent._children.Count), this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
    }

    public class RectTransform : Transform
    {
        Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
        Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
        Vector2 _sizeDelta = new Vector2(100f, 100f);

        /// <summary>The local position's x and y.</summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta { get { return _sizeDelta; } set { _sizeDelta = value; } }
        public Vector2 anchorMin { get { return _anchorMin; } set { _anchorMin = value; } }
        public Vector2 anchorMax { get { return _anchorMax; } set { _anchorMax = value; } }

        /// <summary>The local rectangle: sizeDelta centred on the pivot (the middle).</summary>
        public Rect rect { get { return new Rect(-_sizeDelta.x / 2f, -_sizeDelta.y / 2f, _sizeDelta.x, _sizeDelta.y); } }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
