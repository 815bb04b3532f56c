// Stand-in for Unity's Input: keys, typed text and the mouse, fed by the start through the Host* calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pressedThisFrame = new HashSet<KeyCode>();
        private static readonly bool[] mouseHeld = new bool[3];
        private static string typed = "";

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        // The text typed this frame.
        public static string inputString { get { return typed; } }

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButton(int button) { return button >= 0 && button < mouseHeld.Length && mouseHeld[button]; }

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

        // The start: the pointer's screen position and whether a mouse button is held.
        public static void HostMouse(float x, float y) { mousePosition = new Vector3(x, y, 0f); }
        public static void HostMouseButton(int button, bool isHeld) { mouseHeld[button] = isHeld; }

        // The frame loop calls this at the end of each frame: per-frame key and text state is cleared,
        // keys pressed in this frame come up in the next, and the IMGUI captions of the frame are kept.
        public static void HostEndFrame()
        {
            down.Clear();
            up.Clear();
            foreach (KeyCode key in pressedThisFrame)
            {
                held.Remove(key);
                up.Add(key);
            }
            pressedThisFrame.Clear();
            typed = "";
            GUI.EndFrame();
        }
    }
}
