// Stand-in for the game engine's Application. LoadLevel takes effect at the end of the frame: the
// scene's objects are destroyed (except those kept by DontDestroyOnLoad), loadedLevelName is set
// and the host is handed the name (EngineHost.LevelLoaded) to build that scene. Quit tells the
// host (EngineHost.QuitRequested); in the editor it does nothing, as in the engine.
// persistentDataPath comes from EngineHost.PersistentDataPath, else the environment variable
// GAME_PERSISTENT_DATA_PATH, else a folder under the temp directory. systemLanguage and platform
// follow this machine unless the host sets them; isEditor is false unless the host sets it.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Application
    {
        internal const string DataPathVariable = "GAME_PERSISTENT_DATA_PATH";

        internal static string hostDataPath;
        internal static SystemLanguage? hostLanguage;
        internal static RuntimePlatform? hostPlatform;
        internal static bool hostIsEditor;

        public static string persistentDataPath
        {
            get
            {
                string path = hostDataPath;
                if (string.IsNullOrEmpty(path))
                {
                    path = Environment.GetEnvironmentVariable(DataPathVariable);
                }
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Path.GetTempPath(), "ZombieShooter");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>The loaded level's index in EngineHost.Levels (the build's scene list), -1 when it is not listed.</summary>
        public static int loadedLevel
        {
            get
            {
                string[] levels = EngineHost.Levels;
                return levels == null ? -1 : Array.IndexOf(levels, loadedLevelName);
            }
        }

        public static void LoadLevel(string name)
        {
            EngineScene.RequestLevel(name);
        }

        public static void Quit()
        {
            if (isEditor)
            {
                return;
            }
            PlayerPrefs.Save();
            EngineHost.RaiseQuitRequested();
        }

        public static bool isEditor
        {
            get { return hostIsEditor; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return hostLanguage ?? MachineLanguage(); }
        }

        public static RuntimePlatform platform
        {
            get { return hostPlatform ?? MachinePlatform(); }
        }

        private static SystemLanguage MachineLanguage()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            while (!culture.IsNeutralCulture && !Equals(culture, CultureInfo.InvariantCulture))
            {
                culture = culture.Parent;
            }
            SystemLanguage language;
            if (Enum.TryParse(culture.EnglishName, out language) && Enum.IsDefined(typeof(SystemLanguage), language))
            {
                return language;
            }
            return SystemLanguage.Unknown;
        }

        private static RuntimePlatform MachinePlatform()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return RuntimePlatform.WindowsPlayer;
            }
            if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                return RuntimePlatform.OSXPlayer;
            }
            return RuntimePlatform.LinuxPlayer;
        }
    }
}
