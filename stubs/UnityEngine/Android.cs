// Stand-in for the Unity engine: AndroidJavaObject/AndroidJavaClass, bound by reflection to the
// C# class named after the Java class (stubs/AndroidSdk).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string m_ClassName;
        internal readonly Type m_Type;
        internal readonly object m_Instance;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
            m_Type = JavaTypes.Find(className);
            if (m_Type == null) return;
            try
            {
                m_Instance = Activator.CreateInstance(m_Type, JavaTypes.Unwrap(args));
            }
            catch (Exception e)
            {
                Debug.LogWarning("AndroidJavaObject: cannot create " + className + ": " + e.Message);
            }
        }

        // A class: static members only.
        internal AndroidJavaObject(string className, bool isClass)
        {
            m_ClassName = className;
            m_Type = JavaTypes.Find(className);
        }

        internal AndroidJavaObject(string className, object instance)
        {
            m_ClassName = className;
            m_Instance = instance;
            m_Type = instance == null ? null : instance.GetType();
        }

        public void Call(string methodName, params object[] args)
        {
            JavaTypes.Invoke(this, m_Instance, methodName, args, typeof(void));
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return (ReturnType)JavaTypes.Invoke(this, m_Instance, methodName, args, typeof(ReturnType));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            JavaTypes.Invoke(this, null, methodName, args, typeof(void));
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return (ReturnType)JavaTypes.Invoke(this, null, methodName, args, typeof(ReturnType));
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            return (FieldType)JavaTypes.Get(this, m_Instance, fieldName, typeof(FieldType));
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return (FieldType)JavaTypes.Get(this, null, fieldName, typeof(FieldType));
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true)
        {
        }
    }

    internal static class JavaTypes
    {
        private static readonly Dictionary<string, Type> found = new Dictionary<string, Type>();
        private static readonly object activity = new object();

        // "com.a.B" or "com.a.B$C" -> the loaded C# type with that full name.
        internal static Type Find(string className)
        {
            if (className == null) return null;
            string name = className.Replace('$', '+');
            lock (found)
            {
                Type t;
                if (found.TryGetValue(name, out t)) return t;
                t = Search(name);
                found[name] = t;
                if (t == null) Debug.LogWarning("AndroidJavaClass: no class " + className);
                return t;
            }
        }

        private static Type Search(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(name, false);
                if (t != null) return t;
            }
            HashSet<string> seen = new HashSet<string>();
            Queue<Assembly> queue = new Queue<Assembly>();
            Assembly entry = Assembly.GetEntryAssembly();
            if (entry != null) queue.Enqueue(entry);
            while (queue.Count > 0)
            {
                Assembly a = queue.Dequeue();
                foreach (AssemblyName reference in a.GetReferencedAssemblies())
                {
                    if (!seen.Add(reference.FullName)) continue;
                    Assembly loaded;
                    try
                    {
                        loaded = Assembly.Load(reference);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    Type t = loaded.GetType(name, false);
                    if (t != null) return t;
                    queue.Enqueue(loaded);
                }
            }
            // A test host is not the entry assembly: look through the assemblies beside the program too.
            foreach (string file in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                try
                {
                    Type t = Assembly.Load(AssemblyName.GetAssemblyName(file)).GetType(name, false);
                    if (t != null) return t;
                }
                catch (Exception)
                {
                }
            }
            return null;
        }

        internal static object[] Unwrap(object[] args)
        {
            if (args == null) return new object[0];
            object[] result = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                AndroidJavaObject jo = args[i] as AndroidJavaObject;
                result[i] = jo != null ? jo.m_Instance : args[i];
            }
            return result;
        }

        internal static object Invoke(AndroidJavaObject target, object instance, string methodName, object[] args, Type returnType)
        {
            object[] values = Unwrap(args);
            if (target.m_Type == null) return Missing(target, methodName, returnType);
            BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | (instance == null ? BindingFlags.Static : BindingFlags.Instance);
            foreach (MethodInfo m in target.m_Type.GetMethods(flags))
            {
                if (m.Name != methodName) continue;
                object[] converted = Convert(m.GetParameters(), values);
                if (converted == null) continue;
                object result;
                try
                {
                    result = m.Invoke(instance, converted);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException != null ? e.InnerException : e);
                    return Default(returnType);
                }
                return Wrap(result, returnType);
            }
            return Missing(target, methodName, returnType);
        }

        internal static object Get(AndroidJavaObject target, object instance, string fieldName, Type returnType)
        {
            if (target.m_Type != null)
            {
                BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | (instance == null ? BindingFlags.Static : BindingFlags.Instance);
                FieldInfo f = target.m_Type.GetField(fieldName, flags);
                if (f != null) return Wrap(f.GetValue(instance), returnType);
                PropertyInfo p = target.m_Type.GetProperty(fieldName, flags);
                if (p != null) return Wrap(p.GetValue(instance, null), returnType);
            }
            // Unity's own activity exists even when no C# class stands in for it.
            if (target.m_ClassName == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && returnType == typeof(AndroidJavaObject))
            {
                return new AndroidJavaObject("android.app.Activity", activity);
            }
            return Missing(target, fieldName, returnType);
        }

        private static object[] Convert(ParameterInfo[] ps, object[] values)
        {
            if (ps.Length != values.Length) return null;
            object[] result = new object[values.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                Type pt = ps[i].ParameterType;
                object v = values[i];
                if (v == null)
                {
                    if (pt.IsValueType) return null;
                }
                else if (!pt.IsInstanceOfType(v))
                {
                    try
                    {
                        v = System.Convert.ChangeType(v, pt);
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
                result[i] = v;
            }
            return result;
        }

        private static object Wrap(object value, Type returnType)
        {
            if (returnType == typeof(void)) return null;
            if (returnType == typeof(AndroidJavaObject))
            {
                if (value == null || value is AndroidJavaObject) return value;
                return new AndroidJavaObject(value.GetType().FullName, value);
            }
            if (value == null) return Default(returnType);
            if (returnType.IsInstanceOfType(value)) return value;
            return System.Convert.ChangeType(value, returnType);
        }

        private static object Missing(AndroidJavaObject target, string member, Type returnType)
        {
            Debug.LogWarning("AndroidJavaObject: " + target.m_ClassName + "." + member + " not found");
            return Default(returnType);
        }

        private static object Default(Type type)
        {
            if (type == typeof(void) || !type.IsValueType) return null;
            return Activator.CreateInstance(type);
        }
    }
}
