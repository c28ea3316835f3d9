// Stand-in for Unity's engine (not Unity): keyboard and mouse input, which the host program feeds, and frame time.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Space = 32,
        Alpha1 = 49, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        D = 100, H = 104, I = 105, Q = 113, R = 114,
        RightArrow = 275, LeftArrow = 276,
        LeftShift = 304, LeftControl = 306,
        Mouse0 = 323, Mouse1 = 324
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static float wheel;

        /// <summary>
        /// The pointer in screen pixels, (0, 0) at the bottom left; the host moves it.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        public static float GetAxis(string axisName)
        {
            if (axisName == "Mouse ScrollWheel")
                return wheel;
            return axisName == "Horizontal" ? (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0) : 0;
        }

        /// <summary>
        /// Host: holds a key or button down; it is "down" for the next frame only.
        /// </summary>
        public static void Hold(KeyCode key)
        {
            if (held.Add(key))
                down.Add(key);
        }

        /// <summary>
        /// Host: lets a key or button go.
        /// </summary>
        public static void Release(KeyCode key) => held.Remove(key);

        /// <summary>
        /// Host: turns the wheel for the next frame.
        /// </summary>
        public static void Scroll(float delta) => wheel = delta;

        internal static void EndFrame(bool all)
        {
            down.Clear();
            wheel = 0;
            if (all)
            {
                held.Clear();
                mousePosition = Vector3.zero;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static float time => Host.frames * 0.02f;
    }
}
