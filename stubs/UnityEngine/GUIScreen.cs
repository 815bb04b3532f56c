// Stand-in for Unity's Screen: a 1920x1080 display with three modes; SetResolution changes the window's size.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;

        // The display's own mode.
        public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080, refreshRate = 60 }; } }
        // The modes it offers, smallest first, as Unity lists them.
        public static Resolution[] resolutions
        {
            get
            {
                return new Resolution[] { new Resolution { width = 1280, height = 720, refreshRate = 60 },
                    new Resolution { width = 1600, height = 900, refreshRate = 60 }, currentResolution };
            }
        }

        [System.Obsolete("Use Cursor.lockState")]
        public static bool lockCursor { get; set; }
        [System.Obsolete("Use Cursor.visible")]
        public static bool showCursor { get; set; } = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }
}
