// Stand-in for the Unity engine: GameObject (components, activation, find by name/tag, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        private Transform m_Transform;
        private bool m_ActiveSelf = true;
        private string m_Tag = "Untagged";
        private int m_Layer;
        internal bool m_DontDestroy;
        internal bool m_IsAsset;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }

        // An asset object (a loaded placeholder) is not part of the scene and never wakes up.
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_IsAsset = asset;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset) Frames.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }

        public string tag
        {
            get { return m_Tag; }
            set { m_Tag = value; }
        }

        public int layer
        {
            get { return m_Layer; }
            // Any value is accepted in this stub, unlike Unity, which rejects layers outside 0 to
            // 31.
            set { m_Layer = value; }
        }

        public bool CompareTag(string tag)
        {
            return m_Tag == tag;
        }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf) return false;
                Transform p = m_Transform.m_Parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            RefreshTree();
        }

        public void SetActiveRecursively(bool state)
        {
            SetFlagTree(state);
            RefreshTree();
        }

        private void SetFlagTree(bool state)
        {
            m_ActiveSelf = state;
            foreach (Transform child in m_Transform.m_Children) child.gameObject.SetFlagTree(state);
        }

        internal void SetActiveFlag(bool state)
        {
            m_ActiveSelf = state;
        }

        // Brings every behaviour below this object up to date with the activation (Awake, OnEnable, OnDisable).
        internal void RefreshTree()
        {
            if (m_Destroyed) return;
            foreach (Component c in m_Components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null) b.RefreshState();
            }
            foreach (Transform child in m_Transform.m_Children.ToArray()) child.gameObject.RefreshTree();
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return m_Transform;
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            }
            Component c = AddComponentRaw(componentType);
            Behaviour b = c as Behaviour;
            if (b != null) b.RefreshState();
            return c;
        }

        internal Component AddComponentRaw(Type componentType)
        {
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(componentType, true);
            }
            catch (MissingMethodException)
            {
                c = (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(componentType);
            }
            c.m_GameObject = this;
            m_Components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !m_IsAsset) Frames.behaviours.Add(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T) return (T)(object)c;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
            {
                Type t = c.GetType();
                if (t.Name == type || t.FullName == type) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T) list.Add((T)(object)c);
            }
            return list.ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c)) list.Add(c);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T));
        }

        public Component GetComponentInChildren(Type type)
        {
            if (!activeInHierarchy) return null;
            Component c = GetComponent(type);
            if (c != null) return c;
            foreach (Transform child in m_Transform.m_Children)
            {
                c = child.gameObject.GetComponentInChildren(type);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(typeof(T), includeInactive, list);
            return list.ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            CollectInChildren(type, includeInactive, list);
            return list.ToArray();
        }

        private void CollectInChildren<T>(Type type, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c)) list.Add((T)(object)c);
            }
            foreach (Transform child in m_Transform.m_Children) child.gameObject.CollectInChildren(type, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        // ---- messages ----

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver, false);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver, true);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            SendMessage(methodName, value, options, true);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options, false);
        }

        private void SendMessage(string methodName, object value, SendMessageOptions options, bool hasValue)
        {
            bool received = activeInHierarchy && Receive(methodName, value, hasValue);
            if (!received && options == SendMessageOptions.RequireReceiver) NoReceiver(methodName);
        }

        public void BroadcastMessage(string methodName)
        {
            BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver, false);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver, true);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            BroadcastMessage(methodName, parameter, options, true);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            BroadcastMessage(methodName, null, options, false);
        }

        private void BroadcastMessage(string methodName, object value, SendMessageOptions options, bool hasValue)
        {
            bool received = Broadcast(methodName, value, hasValue);
            if (!received && options == SendMessageOptions.RequireReceiver) NoReceiver(methodName);
        }

        private bool Broadcast(string methodName, object value, bool hasValue)
        {
            if (m_Destroyed || !activeInHierarchy) return false;
            bool received = Receive(methodName, value, hasValue);
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                if (child.gameObject.Broadcast(methodName, value, hasValue)) received = true;
            }
            return received;
        }

        public void SendMessageUpwards(string methodName)
        {
            SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver, false);
        }

        public void SendMessageUpwards(string methodName, object value)
        {
            SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver, true);
        }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            SendMessageUpwards(methodName, value, options, true);
        }

        public void SendMessageUpwards(string methodName, SendMessageOptions options)
        {
            SendMessageUpwards(methodName, null, options, false);
        }

        private void SendMessageUpwards(string methodName, object value, SendMessageOptions options, bool hasValue)
        {
            bool received = false;
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                GameObject go = t.gameObject;
                if (!go.m_Destroyed && go.activeInHierarchy && go.Receive(methodName, value, hasValue)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver) NoReceiver(methodName);
        }

        // Every MonoBehaviour on this object (enabled or not) that has the method gets the call.
        private bool Receive(string methodName, object value, bool hasValue)
        {
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                if (mb.ReceiveMessage(methodName, value, hasValue)) received = true;
            }
            return received;
        }

        private void NoReceiver(string methodName)
        {
            Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
        }

        // ---- find ----

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            string path = name;
            bool rootOnly = path.StartsWith("/");
            if (rootOnly) path = path.Substring(1);
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject go in Frames.objects)
            {
                if (go.m_Destroyed || go.name != first || !go.activeInHierarchy) continue;
                if (rootOnly && go.transform.m_Parent != null) continue;
                if (slash < 0) return go;
                Transform t = go.transform.Find(path.Substring(slash + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Frames.objects)
            {
                if (!go.m_Destroyed && go.m_Tag == tag && go.activeInHierarchy) return go;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Frames.objects)
            {
                if (!go.m_Destroyed && go.m_Tag == tag && go.activeInHierarchy) list.Add(go);
            }
            return list.ToArray();
        }

        // ---- destroy ----

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            // As in Unity, the whole hierarchy gets its OnDisable/OnDestroy before any of it reads as destroyed.
            CallOnDestroying();
            DestroyHierarchy();
        }

        private void CallOnDestroying()
        {
            foreach (Component c in m_Components.ToArray())
            {
                if (!(c is Transform) && !c.m_Destroyed) c.OnDestroying();
            }
            foreach (Transform child in m_Transform.m_Children.ToArray()) child.gameObject.CallOnDestroying();
        }

        private void DestroyHierarchy()
        {
            foreach (Component c in m_Components.ToArray())
            {
                if (!(c is Transform)) c.m_Destroyed = true;
            }
            m_Components.RemoveAll(delegate(Component c) { return !(c is Transform); });
            foreach (Transform child in m_Transform.m_Children.ToArray()) child.gameObject.DestroyHierarchy();
            m_Destroyed = true;
            m_Transform.m_Destroyed = true;
            Transform parent = m_Transform.m_Parent;
            if (parent != null) parent.m_Children.Remove(m_Transform);
            m_Transform.m_Parent = null;
            Frames.objects.Remove(this);
        }
    }
}
