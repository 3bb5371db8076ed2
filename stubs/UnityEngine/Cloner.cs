// Stand-in for the Unity engine: Instantiate's copy of a hierarchy and of its components' serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The thing you want to instantiate is null.");
            GameObject source = original as GameObject;
            Component comp = original as Component;
            if (comp != null) source = comp.gameObject;
            if (source == null) return original.CloneAsset();

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root;
            Frames.BeginDefer();
            try
            {
                root = CloneTree(source, null, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
                }
                root.name = source.name + "(Clone)";
                Transform rt = root.transform;
                rt.m_LocalPosition = place ? position : source.transform.position;
                rt.m_LocalRotation = place ? rotation : source.transform.rotation;
                rt.m_LocalScale = source.transform.localScale;
            }
            finally
            {
                Frames.EndDefer();
            }
            if (comp != null) return map[comp];
            return root;
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            go.SetActiveFlag(source.activeSelf);
            Transform t = go.transform;
            Transform st = source.transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            map[source] = go;
            map[st] = t;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform) continue;
                Component copy = go.AddComponentRaw(c.GetType());
                Behaviour b = c as Behaviour;
                if (b != null) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                map[c] = copy;
            }
            // Awake/OnEnable wait until every field is copied (see Frames.EndDefer), parents first.
            foreach (Component c in go.m_Components)
            {
                Behaviour b = c as Behaviour;
                if (b != null) b.RefreshState();
            }
            foreach (Transform child in st.m_Children) CloneTree(child.gameObject, t, map);
            return go;
        }

        // Copies what Unity serializes: public fields and [SerializeField] ones (plus the backing
        // fields of auto-properties, which the stand-ins use), deep-copying arrays, lists and
        // [Serializable] classes; references into the cloned hierarchy go to the copy.
        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            CopyFields(source, target, map, 0);
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = source.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f)) continue;
                    object value;
                    if (CopyValue(f.GetValue(source), map, depth, out value)) f.SetValue(target, value);
                }
            }
        }

        private static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false) || f.Name.EndsWith(">k__BackingField");
        }

        private static bool CopyValue(object value, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            // A null field stays null here, where Unity gives a null field of a [Serializable]
            // class an empty instance in the clone.
            if (value == null) return true;
            Object o = value as Object;
            if (o != null)
            {
                Object mapped;
                if (map.TryGetValue(o, out mapped)) result = mapped;
                return true;
            }
            Type vt = value.GetType();
            // Any struct is copied whole, with all its fields, while Unity copies only
            // [Serializable] structs and only their serialized fields.
            if (vt.IsValueType || value is string) return true;
            if (depth > 7) return false;
            if (vt.IsArray && vt.GetArrayRank() == 1)
            {
                Array a = (Array)value;
                Array copy = Array.CreateInstance(vt.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e;
                    if (!CopyValue(a.GetValue(i), map, depth + 1, out e)) return false;
                    copy.SetValue(e, i);
                }
                result = copy;
                return true;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(vt);
                foreach (object item in (IList)value)
                {
                    object e;
                    if (!CopyValue(item, map, depth + 1, out e)) return false;
                    list.Add(e);
                }
                result = list;
                return true;
            }
            if (vt.IsClass && vt.IsDefined(typeof(SerializableAttribute), false) && vt.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(vt))
            {
                object copy;
                try
                {
                    copy = Activator.CreateInstance(vt, true);
                }
                catch (MissingMethodException)
                {
                    copy = RuntimeHelpers.GetUninitializedObject(vt);
                }
                CopyFields(value, copy, map, depth + 1);
                result = copy;
                return true;
            }
            return false;
        }
    }
}
