// Stand-in for Unity's Input: keys and typed text, fed by the start through the Host* calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pressedThisFrame = new HashSet<KeyCode>();
        private static string typed = "";

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        // The text typed this frame.
        public static string inputString { get { return typed; } }

        // The start points and clicks through NGUI's messages: the mouse stays where it is, no button held.
        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static bool GetMouseButton(int button) { return false; }

        // No joystick is here.
        public static string[] GetJoystickNames() { return new string[0]; }

        // The start: the key goes down in the coming frame, is held through it, and comes up in the frame after.
        public static void HostPressKey(KeyCode key)
        {
            down.Add(key);
            held.Add(key);
            pressedThisFrame.Add(key);
        }

        // The start: text typed in the coming frame.
        public static void HostType(string text) { typed += text; }

        // The frame loop calls this at the end of each frame: per-frame key and text state is cleared,
        // keys pressed in this frame are let go, and the IMGUI captions of the frame are kept.
        public static void HostEndFrame()
        {
            down.Clear();
            foreach (KeyCode key in pressedThisFrame)
            {
                held.Remove(key);
            }
            pressedThisFrame.Clear();
            typed = "";
            GUI.EndFrame();
        }
    }
}
