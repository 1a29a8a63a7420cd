// Stand-in for UnityEngine.Application (Unity engine, not available here): no device, so OpenURL
// prints `OpenURL <url>`; persistentDataPath is the environment variable GAME_DATA_DIR when set
// (read each time), else a folder "SaveData" beside the program; the folder is created if missing.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string identifier { get { return "com.example.runner"; } }
        public static string productName { get { return "Runner"; } }
        /// <summary>Kept only; -1 is Unity's default (platform rate).</summary>
        public static int targetFrameRate { get; set; } = -1;

        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(AppContext.BaseDirectory, "SaveData");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
    }
}
