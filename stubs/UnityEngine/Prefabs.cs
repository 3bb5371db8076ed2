// Stand-in for the Unity engine: the prefabs that host/ supplies, kept as assets as Unity keeps them under Resources.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Prefabs
    {
        private static readonly Dictionary<string, Func<GameObject>> builders = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();

        internal static void Register(string path, Func<GameObject> build)
        {
            builders[path] = build;
            built.Remove(path);
        }

        // The template for the path, built once; null when nothing is registered there.
        internal static GameObject Load(string path)
        {
            if (path == null) return null;
            GameObject prefab;
            if (built.TryGetValue(path, out prefab)) return prefab;
            Func<GameObject> build;
            if (!builders.TryGetValue(path, out build)) return null;
            Frames.BeginDefer();
            try
            {
                prefab = build();
                if (prefab != null) MakeAsset(prefab);
            }
            finally
            {
                Frames.EndDefer();
            }
            built[path] = prefab;
            return prefab;
        }

        internal static void Clear()
        {
            builders.Clear();
            built.Clear();
        }

        // Out of the scene: never woken, never found, never destroyed by a level load.
        private static void MakeAsset(GameObject go)
        {
            go.m_IsAsset = true;
            Frames.objects.Remove(go);
            foreach (Component c in go.m_Components)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) Frames.behaviours.Remove(mb);
                Behaviour b = c as Behaviour;
                if (b != null && b.m_Queued)
                {
                    b.m_Queued = false;
                    Frames.deferred.Remove(b);
                }
            }
            foreach (Transform child in go.transform.m_Children) MakeAsset(child.gameObject);
        }
    }
}
