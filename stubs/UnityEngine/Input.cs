// Stand-in for Unity's Input, Touch, TouchPhase, KeyCode and Gyroscope (UnityEngine): input given through StandIn for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static HashSet<KeyCode> s_NextKeys = new HashSet<KeyCode>();
        internal static Touch[] s_NextTouches;
        internal static Vector3 s_NextMousePosition;
        static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => s_Keys.Contains(key);
        public static Touch[] touches { get; private set; } = new Touch[0];
        public static int touchCount => touches.Length;
        public static Vector3 mousePosition { get; private set; }
        public static Gyroscope gyro { get; } = new Gyroscope();

        internal static void NextFrame()
        {
            s_Keys = s_NextKeys;
            s_NextKeys = new HashSet<KeyCode>();
            touches = s_NextTouches ?? new Touch[0];
            s_NextTouches = null;
            mousePosition = s_NextMousePosition;
        }

        internal static void Clear()
        {
            s_NextKeys.Clear();
            s_Keys.Clear();
            s_NextTouches = null;
            touches = new Touch[0];
            mousePosition = s_NextMousePosition = default;
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
        public int fingerId { get; set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    /// <summary>
    /// Only two key codes exist in this stub; Unity's KeyCode has many more, where Escape is also
    /// 27.
    /// </summary>
    public enum KeyCode { None = 0, Escape = 27 }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        /// <summary>
        /// Always the identity here, enabled or not; Unity reports the device's attitude.
        /// </summary>
        public Quaternion attitude => Quaternion.identity;
    }
}
