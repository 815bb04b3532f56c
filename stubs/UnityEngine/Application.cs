// Stand-in for UnityEngine.Application: the data folder on this machine (env GAME_DATA_PATH, else
// ~/.local/share/game-data), the platform (Linux player), level loading through the start
// (Host.LevelLoader), Quit as a flag the start reads, OpenURL printed, and the log callback.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        internal static LogCallback logCallback;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static bool isPlaying { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static int loadedLevel { get; internal set; }
        public static void LoadLevel(int index) { Host.RequestLevel(index, null); }
        public static void LoadLevel(string name) { Host.RequestLevel(-1, name); }

        public static void Quit() { Host.QuitRequested = true; }
        public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); }
        public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
    }
}
