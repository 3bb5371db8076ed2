// Stand-in for the Unity engine: MonoBehaviour (messages by reflection, Invoke, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;

        private static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        public static void print(object message)
        {
            Debug.Log(message);
        }

        // ---- Invoke ----

        public void Invoke(string methodName, float time)
        {
            Frames.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Frames.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Frames.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Frames.CancelInvoke(this, methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return Frames.IsInvoking(this, methodName);
        }

        public bool IsInvoking()
        {
            return Frames.IsInvoking(this, null);
        }

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null, false);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            return StartCoroutine(methodName, value, true);
        }

        private Coroutine StartCoroutine(string methodName, object value, bool hasValue)
        {
            MethodInfo m = FindMethod(methodName, value, hasValue);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = (IEnumerator)Call(m, value, false);
            return StartCoroutine(routine, methodName);
        }

        private Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Frames.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Frames.StopCoroutines(this, methodName);
        }

        public void StopAllCoroutines()
        {
            Frames.StopCoroutines(this, null);
        }

        internal override void Deactivated()
        {
            Frames.StopCoroutines(this, null);
        }

        internal override void OnDestroying()
        {
            base.OnDestroying();
            Frames.Forget(this);
        }

        // ---- messages ----

        internal override void Message(string methodName)
        {
            CallMessage(methodName);
        }

        // Calls a parameterless message method (Start, Update, ...) if the script has one.
        internal bool CallMessage(string methodName)
        {
            MethodInfo m = FindMethod(methodName, null, false);
            if (m == null || m.GetParameters().Length != 0) return false;
            Call(m, null, true);
            return true;
        }

        // SendMessage: a method of that name with no parameter, or one that takes the value.
        internal bool ReceiveMessage(string methodName, object value, bool hasValue)
        {
            MethodInfo m = FindMethod(methodName, value, hasValue);
            if (m == null) return false;
            Call(m, value, true);
            return true;
        }

        private MethodInfo FindMethod(string methodName, object value, bool hasValue)
        {
            MethodInfo[] candidates = Methods(GetType(), methodName);
            MethodInfo best = null;
            foreach (MethodInfo m in candidates)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    if (!hasValue) return m;
                    if (best == null) best = m;
                }
                else if (ps.Length == 1)
                {
                    Type pt = ps[0].ParameterType;
                    bool fits;
                    if (!hasValue) fits = true;
                    else if (value == null) fits = !pt.IsValueType;
                    else fits = pt.IsInstanceOfType(value);
                    if (fits && hasValue) return m;
                    if (fits && best == null) best = m;
                }
            }
            return best;
        }

        private static MethodInfo[] Methods(Type type, string methodName)
        {
            lock (methodCache)
            {
                Dictionary<string, MethodInfo[]> byName;
                if (!methodCache.TryGetValue(type, out byName))
                {
                    byName = new Dictionary<string, MethodInfo[]>();
                    methodCache[type] = byName;
                }
                MethodInfo[] found;
                if (!byName.TryGetValue(methodName, out found))
                {
                    List<MethodInfo> list = new List<MethodInfo>();
                    for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    {
                        foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (m.Name == methodName && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
                        }
                    }
                    found = list.ToArray();
                    byName[methodName] = found;
                }
                return found;
            }
        }

        // Invokes the method; an exception is logged and the game goes on. A message method
        // that returns IEnumerator runs as a coroutine when startCoroutine is set.
        private object Call(MethodInfo m, object value, bool startCoroutine)
        {
            object result = null;
            try
            {
                object[] args = null;
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1)
                {
                    object arg = value;
                    if (arg == null && ps[0].ParameterType.IsValueType) arg = Activator.CreateInstance(ps[0].ParameterType);
                    args = new object[] { arg };
                }
                result = m.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException != null ? e.InnerException : e);
                return null;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
            IEnumerator routine = result as IEnumerator;
            if (startCoroutine && routine != null) StartCoroutine(routine, null);
            return result;
        }

        internal void CallByName(string methodName)
        {
            if (!CallMessage(methodName))
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
            }
        }
    }
}
