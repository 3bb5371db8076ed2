// Stand-in for the Unity engine: the prefabs (under Resources) and the asset bundles' main assets that
// host/ supplies, kept as assets as Unity keeps them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Prefabs
    {
        private static readonly Dictionary<string, Func<GameObject>> builders = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, Func<Object>> bundleBuilders = new Dictionary<string, Func<Object>>();
        private static readonly Dictionary<string, Object> bundleAssets = new Dictionary<string, Object>();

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

        internal static void RegisterBundle(string fileName, Func<Object> build)
        {
            bundleBuilders[fileName] = build;
            bundleAssets.Remove(fileName);
        }

        // The main asset of the bundle file of that name, built once; null when nothing is registered.
        internal static Object LoadBundle(string fileName)
        {
            if (fileName == null) return null;
            Object asset;
            if (bundleAssets.TryGetValue(fileName, out asset)) return asset;
            Func<Object> build;
            if (!bundleBuilders.TryGetValue(fileName, out build)) return null;
            Frames.BeginDefer();
            try
            {
                asset = build();
                GameObject go = asset as GameObject;
                if (go != null) MakeAsset(go);
            }
            finally
            {
                Frames.EndDefer();
            }
            bundleAssets[fileName] = asset;
            return asset;
        }

        internal static void Clear()
        {
            builders.Clear();
            built.Clear();
            bundleBuilders.Clear();
            bundleAssets.Clear();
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
