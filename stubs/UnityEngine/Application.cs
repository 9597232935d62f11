// Stand-in for UnityEngine.Application: always playing; persistentDataPath is a setting (the host
// and tests set it), by default the folder named by GAME_DATA_DIR, else one under the temp folder;
// identifier (the app's package name) is a setting too, by default a neutral name.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath;

        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;
        public static string identifier { get; set; } = "com.example.shooter";

        /// <summary>Raised by Quit: the host stops stepping; a test goes on.</summary>
        public static event Action quitting;
        static Application() => Engine.Resetting += () => quitting = null;
        public static void Quit() => quitting?.Invoke();

        public static string persistentDataPath
        {
            get
            {
                dataPath ??= Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.Combine(Path.GetTempPath(), "game-data");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set => dataPath = value;
        }
    }
}
