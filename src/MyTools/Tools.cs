/*
 * Provides static helpers for scene objects. They find a descendant transform by name, instantiate
 * a Resources prefab as a child, and pass layer, root and random-range calls through to NGUITools.
 */
using UnityEngine;

namespace MyTools
{
    public partial class Tools
    {
        public static Transform FindChild(string name, GameObject obj)
        {
            return FindChild(name, obj.transform);            
        }

        /// <summary>
        /// Checks all direct children first and then searches each child's subtree in order. A
        /// direct child named "A" is therefore found before a deeper "A". A null parent or an empty
        /// name returns null.
        /// </summary>
        public static Transform FindChild(string name, Transform parent)
        {
            if (parent == null || string.IsNullOrEmpty(name))
                return null;

            foreach (Transform t in parent)
            {
                if (t.name == name)
                    return t;
            }

            foreach (Transform t in parent)
            {
                Transform trans = FindChild(name, t);
                if (trans != null)
                {
                    return trans;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null and logs an error when nothing at the path loads as a GameObject. Otherwise
        /// NGUITools adds the instance under parent.
        /// </summary>
        public static GameObject AddChild(GameObject parent, string path)
        {
            GameObject prefab = Resources.Load(path) as GameObject;
            if (prefab == null)
            {
                Debug.LogError("Resources Error at path: " + path);
                return null;
            }

            return NGUITools.AddChild(parent, prefab);
        }

        public static void SetLayer(GameObject go, int layer)
        {
            NGUITools.SetLayer(go, layer);
        }

        public static GameObject GetRoot(GameObject go)
        {
            return NGUITools.GetRoot(go);
        }

        public static int RandomRange(int min, int max)
        {
            return NGUITools.RandomRange(min, max);
        }
    }
}
