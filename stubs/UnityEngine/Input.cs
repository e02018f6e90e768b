// Stand-in for Unity's Input: the pointer position and the device back key (Escape), as the host
// sets them on EngineHost.
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return EngineHost.mousePosition; }
        }

        /// <summary>True during the frame the host released the back key (EngineHost.escapeUp).</summary>
        public static bool GetKeyUp(KeyCode key)
        {
            return key == KeyCode.Escape && EngineHost.escapeUp;
        }
    }

    public enum KeyCode
    {
        Escape = 27
    }
}
