// Stand-in for Unity's Screen: the size of a portrait phone screen (settable by the host).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }
}
