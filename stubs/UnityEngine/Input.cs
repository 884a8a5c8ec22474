// Stand-in for Unity's Input: a virtual keyboard and mouse, plus TouchPhase.
//
// The player program and tests drive it through three calls, made between frames:
//   Input.PressKey(KeyCode k)    - k goes down; GetKeyDown(k) is true during the next frame,
//                                  GetKey(k) until ReleaseKey.
//   Input.ReleaseKey(KeyCode k)  - k goes up; GetKeyUp(k) is true during the next frame.
//   Input.MoveMouse(Vector3 p)   - sets mousePosition (screen pixels).
// Mouse buttons are the keys KeyCode.Mouse0..Mouse6, as in Unity (GetMouseButton(0) ==
// GetKey(KeyCode.Mouse0)). "Press and release during one frame" is PressKey, one frame,
// ReleaseKey, one frame. The frame loop calls BeginFrame before each frame's updates.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        // Edges pressed between frames become visible in the next frame only.
        static readonly HashSet<KeyCode> s_PendingDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_PendingUp = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        /// <summary>The device lies flat and still: gravity along -z, as Unity reports it.</summary>
        public static Vector3 acceleration { get { return new Vector3(0, 0, -1); } }

        public static void PressKey(KeyCode key)
        {
            if (s_Held.Add(key)) s_PendingDown.Add(key);
        }

        public static void ReleaseKey(KeyCode key)
        {
            if (s_Held.Remove(key)) s_PendingUp.Add(key);
        }

        public static void MoveMouse(Vector3 position) { mousePosition = position; }

        /// <summary>Frame loop: before the frame's updates, the pending edges become this frame's.</summary>
        internal static void BeginFrame()
        {
            s_Down.Clear(); s_Up.Clear();
            s_Down.UnionWith(s_PendingDown); s_Up.UnionWith(s_PendingUp);
            s_PendingDown.Clear(); s_PendingUp.Clear();
        }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key) || s_Up.Contains(key) && s_Down.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

        static KeyCode Mouse(int button) { return (KeyCode)((int)KeyCode.Mouse0 + button); }
        public static bool GetMouseButton(int button) { return GetKey(Mouse(button)); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(Mouse(button)); }

        public static bool anyKey { get { return s_Held.Count > 0; } }

        /// <summary>Drops every held key and edge, as if all were released without an up event.</summary>
        public static void ResetInputAxes()
        {
            s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_PendingDown.Clear(); s_PendingUp.Clear();
        }
    }
}
