// Stand-in for UnityEngine.Application and RuntimePlatform: a Linux player whose data folder is a setting.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        Android = 11,
        LinuxPlayer = 13
    }

    public class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        public static int targetFrameRate { get; set; } = -1;

        // the environment variable PERSISTENT_DATA_PATH, read on each access
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "DevilsRun");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit() => EngineHost.QuitRequested = true;

        /// <summary>
        /// The address is only written to the console; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        public static void LoadLevel(string name) => SceneManager.LoadScene(name);
    }
}
