// Stand-in for the engine (UnityEngine): Application, Screen, Resolution, Cursor and SystemInfo.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer = 13, XboxOne = 27 }

    public static class Application
    {
        static string persistent;
        internal static bool quit;

        /// <summary>
        /// Unity builds this folder from the company and product names; this stub uses a folder
        /// under the system temp path and creates it on first read.
        /// </summary>
        public static string persistentDataPath => persistent ??= Folder(Path.Combine(Path.GetTempPath(), "arena-game"));
        public static string streamingAssetsPath => Folder(Path.Combine(persistentDataPath, "StreamingAssets"));
        /// <summary>
        /// Always reports LinuxPlayer, whatever machine runs it.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;
        public static void Quit() => quit = true;

        internal static void SetPersistentDataPath(string path) => persistent = Folder(path);
        static string Folder(string path) { Directory.CreateDirectory(path); return path; }
        internal static void Reset() { quit = false; targetFrameRate = -1; }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class Screen
    {
        static readonly Resolution[] all = { R(1024, 768), R(1280, 720), R(1366, 768), R(1600, 900), R(1680, 1050), R(1920, 1080) };
        static Resolution R(int w, int h) => new Resolution { width = w, height = h, refreshRate = 60 };

        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        /// <summary>
        /// A fixed list of sizes at 60Hz, unlike Unity, which asks the monitor.
        /// </summary>
        public static Resolution[] resolutions => (Resolution[])all.Clone();
        public static Resolution currentResolution => R(width, height);
        public static void SetResolution(int width, int height, bool fullscreen) => SetResolution(width, height, fullscreen, 0);
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
        internal static void Reset() { width = 1920; height = 1080; fullScreen = true; }
    }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier =>
            new Guid(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).ToString("N");
    }
}
