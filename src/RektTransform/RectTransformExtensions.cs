/*
 * Extension helpers for RectTransform. MinMax holds two points clamped to the 0–1 range. Cast
 * turns a GameObject, Transform, Component or UIBehaviour into a RectTransform, or null when there
 * is none. Dimensions reads size from rect and writes it through sizeDelta.
 */
#region Namespaces
using UnityEngine;
#endregion


#region RectTransform Extension

namespace RektTransform {

    #region MinMax

    [System.Serializable]
    public struct MinMax {
        public Vector2 min;
        public Vector2 max;
        public MinMax(Vector2 min, Vector2 max) {
            // Each coordinate is clamped separately, so (1.5, -0.2) becomes (1, 0).
            this.min = new Vector2(Mathf.Clamp01(min.x), Mathf.Clamp01(min.y));
            this.max = new Vector2(Mathf.Clamp01(max.x), Mathf.Clamp01(max.y));
        }
        public MinMax(float minx, float miny, float maxx, float maxy) {
            this.min = new Vector2(Mathf.Clamp01(minx), Mathf.Clamp01(miny));
            this.max = new Vector2(Mathf.Clamp01(maxx), Mathf.Clamp01(maxy));
        }
    }

    #endregion

    #region Cast

    public static class Cast {
        /// <summary>
        /// GameObject -> RectTransform
        /// </summary>
        public static RectTransform RT(this GameObject go) {
            // A null GameObject gives null instead of a lookup.
            if (go == null || go.transform == null) return null;
            return go.GetComponent<RectTransform>();
        }

        /// <summary>
        /// Transform -> RectTransform (null if not rect)
        /// </summary>
        public static RectTransform RT(this Transform t) {
            // The type test is false for null, so a null transform also returns null.
            if (!(t is RectTransform)) return null;
            return t as RectTransform;
        }

        /// <summary>
        /// Component -> RectTransform
        /// </summary>
        public static RectTransform RT(this Component c) {
            // Goes through the Transform overload, so a component on a non-rect transform gives
            // null.
            return c.transform.RT();
        }

        /// <summary>
        /// UIBehaviour -> RectTransform
        /// </summary>
        public static RectTransform RT(this UnityEngine.EventSystems.UIBehaviour ui) {
            if (ui == null) return null;
            // The as-cast gives null when the behaviour's transform is not a RectTransform.
            return ui.transform as RectTransform;
        }
    }

    #endregion

    #region Dimensions

    /// <summary>
    /// Width and height are read from rect and written through sizeDelta.
    /// </summary>
    public static class Dimensions {
        public static float GetWidth(this RectTransform rt) {
            return rt.rect.width;
        }

        public static float GetHeight(this RectTransform rt) {
            return rt.rect.height;
        }

        /// <summary>
        /// sizeDelta.x equals the rect width only when the left and right anchors coincide; with
        /// stretched anchors it is added to the anchored span, so GetWidth may differ from the
        /// value written.
        /// </summary>
        public static void SetWidth(this RectTransform rt, float width) {
            rt.sizeDelta = new Vector2(width, rt.sizeDelta.y);
        }

        public static void SetHeight(this RectTransform rt, float height) {
            // Keeps the current sizeDelta.x and replaces only the y value.
            rt.sizeDelta = new Vector2(rt.sizeDelta.x, height);
        }
    }

    #endregion

}

#endregion
