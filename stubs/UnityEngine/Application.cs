// Stand-in for Unity's Application: data folders (settable by the host), frame-rate and version
// settings, and the few device actions the game asks for (opening a URL, a screenshot file).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string persistentPath;
        static string dataFolder;

        // Where saves go; defaults to a "save" folder in the working directory. It always exists.
        public static string persistentDataPath
        {
            get
            {
                if (persistentPath == null)
                {
                    persistentPath = Path.GetFullPath("save");
                }
                Directory.CreateDirectory(persistentPath);
                return persistentPath;
            }
            set { persistentPath = value == null ? null : Path.GetFullPath(value); }
        }

        // The game's src folder (the one holding Resources/), found above the working directory
        // or the program's folder; the working directory if none is found.
        public static string dataPath
        {
            get
            {
                if (dataFolder == null)
                {
                    dataFolder = FindSrc(Directory.GetCurrentDirectory()) ?? FindSrc(AppContext.BaseDirectory)
                        ?? Directory.GetCurrentDirectory();
                }
                return dataFolder;
            }
            set { dataFolder = value == null ? null : Path.GetFullPath(value); }
        }

        static string FindSrc(string start)
        {
            for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
            {
                if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources")))
                {
                    return Path.Combine(d.FullName, "src");
                }
            }
            return null;
        }

        public static int targetFrameRate { get; set; } = -1;

        public static string version { get; } = "1.0";

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }

        // Writes a blank PNG of the screen's size; a relative path is taken from the project
        // folder (the parent of dataPath), as in the editor.
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.Combine(Path.GetDirectoryName(dataPath), filename);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllBytes(path, BlankImage.Png(Screen.width, Screen.height));
        }
    }
}
