// Stand-in for the Unity engine: enums and attributes.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    /// <summary>
    /// Unity's TouchPhase also has Ended and Canceled; this stub lacks them.
    /// </summary>
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2
    }

    public enum PlayMode
    {
        StopAll = 4
    }

    public enum Space
    {
        World = 0,
        Self = 1
    }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public enum RigidbodyConstraints
    {
        FreezeRotation = 112
    }

    /// <summary>
    /// This stub's FontStyle is empty, unlike Unity, whose FontStyle has Normal, Bold, Italic and
    /// BoldAndItalic.
    /// </summary>
    public enum FontStyle
    {
    }

    public enum KeyCode
    {
        Return = 13,
        Escape = 27,
        R = 114,
        T = 116,
        F1 = 282,
        F2 = 283,
        F3 = 284,
        F4 = 285,
        F12 = 293
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        /// <summary>
        /// This stub drops the menu name, unlike Unity, which keeps it as componentMenu.
        /// </summary>
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }
}
