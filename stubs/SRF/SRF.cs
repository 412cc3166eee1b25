// Stand-in for the SRF utility library: SRInstantiate and the GameObject/Transform extensions the game calls.
using UnityEngine;

public static class SRInstantiate
{
    public static GameObject Instantiate(GameObject prefab)
    {
        return Object.Instantiate(prefab);
    }
}

namespace SRF
{
    public static class SRFGameObjectExtensions
    {
        public static T GetComponentOrAdd<T>(this GameObject obj) where T : Component
        {
            var component = obj.GetComponent<T>();
            return component != null ? component : obj.AddComponent<T>();
        }

        public static void RemoveComponentIfExists<T>(this GameObject obj) where T : Component
        {
            var component = obj.GetComponent<T>();
            if (component != null) Object.Destroy(component);
        }
    }

    public static class SRFTransformExtensions
    {
        // Zero local position and rotation, unit local scale.
        public static void ResetLocal(this Transform t)
        {
            t.localPosition = Vector3.zero;
            t.eulerAngles = t.parent != null ? t.parent.eulerAngles : Vector3.zero;
            t.localScale = Vector3.one;
        }
    }
}
