// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUILayoutOption): nothing is drawn; each control
// records its caption for the frame, and a button reports true in the frame after the start clicked its caption.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        private static List<string> drawing = new List<string>();
        private static List<string> drawn = new List<string>();
        private static string clicking;

        // The captions drawn in the last completed frame.
        public static IList<string> HostCaptions { get { return drawn.AsReadOnly(); } }

        // The start: the button with this caption reports true once in the next frame.
        public static void HostClick(string caption) { clicking = caption; }

        public static bool Button(Rect position, string text) { return Pressed(text); }

        internal static void Record(string caption) { drawing.Add(caption ?? ""); }

        internal static bool Pressed(string caption)
        {
            Record(caption);
            if (clicking != null && clicking == caption)
            {
                clicking = null;
                return true;
            }
            return false;
        }

        // Called from Input.HostEndFrame: the frame's captions become HostCaptions, and a click that no
        // button of the frame took is dropped.
        internal static void EndFrame()
        {
            drawn = drawing;
            drawing = new List<string>();
            clicking = null;
        }
    }

    public sealed class GUILayoutOption
    {
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(string style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(string style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }

        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed(text); }
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Record(text); }

        // Nothing is typed into an IMGUI field here: the text comes back as it went in.
        public static string TextField(string text, params GUILayoutOption[] options)
        {
            GUI.Record(text);
            return text;
        }

        // The slider is not dragged here: the value comes back as it went in.
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
        {
            return value;
        }
    }
}
