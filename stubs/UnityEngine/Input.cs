// Stand-in for the Unity engine: Input (no touches or keys unless a test sets them), Screen, GUI.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Input
    {
        // Settable by tests. The Down/Up sets last one frame (cleared at the end of Frames.Step).
        public static Touch[] touchList = new Touch[0];
        public static Vector3 mousePositionValue = Vector3.zero;
        public static readonly HashSet<int> mouseButtonsHeld = new HashSet<int>();
        public static readonly HashSet<int> mouseButtonsDown = new HashSet<int>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
        public static int touchCount { get { return touchList.Length; } }
        public static Vector3 mousePosition { get { return mousePositionValue; } }

        public static Touch GetTouch(int index)
        {
            return touchList[index];
        }

        public static bool GetMouseButton(int button)
        {
            return mouseButtonsHeld.Contains(button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return mouseButtonsDown.Contains(button);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }

        internal static void EndFrame()
        {
            mouseButtonsDown.Clear();
            keysDown.Clear();
            keysUp.Clear();
        }

        internal static void Reset()
        {
            touchList = new Touch[0];
            mousePositionValue = Vector3.zero;
            mouseButtonsHeld.Clear();
            EndFrame();
        }
    }

    public struct Touch
    {
        private Vector2 m_Position;
        private Vector2 m_DeltaPosition;
        private TouchPhase m_Phase;

        public Touch(Vector2 position, Vector2 deltaPosition, TouchPhase phase)
        {
            m_Position = position;
            m_DeltaPosition = deltaPosition;
            m_Phase = phase;
        }

        public Vector2 position { get { return m_Position; } }
        public Vector2 deltaPosition { get { return m_DeltaPosition; } }
        public TouchPhase phase { get { return m_Phase; } }
    }

    public sealed class Screen
    {
        private static int m_Width = 1280;
        private static int m_Height = 720;

        public static int width { get { return m_Width; } set { m_Width = value; } }
        public static int height { get { return m_Height; } set { m_Height = value; } }
    }

    public class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style)
        {
        }
    }

    public sealed class GUIStyle
    {
        private GUIStyleState m_Normal = new GUIStyleState();
        private int m_FontSize;

        public GUIStyle()
        {
        }

        public GUIStyleState normal { get { return m_Normal; } set { m_Normal = value; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
    }

    public sealed class GUIStyleState
    {
        private Color m_TextColor = Color.black;

        public Color textColor { get { return m_TextColor; } set { m_TextColor = value; } }
    }
}
