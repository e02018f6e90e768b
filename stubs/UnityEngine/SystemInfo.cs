// Stand-in for Unity's SystemInfo: facts about the machine the program runs on. There is no
// graphics device; maxTextureSize is the largest Texture2D side this stand-in accepts.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel
        {
            get { return Environment.MachineName + " (" + RuntimeInformation.OSArchitecture + ")"; }
        }

        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }

        public static int systemMemorySize
        {
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }

        public static string graphicsDeviceVersion { get { return "Null Device (no graphics)"; } }

        public static int maxTextureSize { get { return 16384; } }
    }
}
