// Stand-in for uGUI's GraphicRaycaster: which kinds of scene objects (2D/3D colliders) block
// clicks on this canvas. The setting is kept for the host and tests to read.
namespace UnityEngine.UI
{
    public class GraphicRaycaster : Behaviour
    {
        public enum BlockingObjects
        {
            None = 0,
            ThreeD = 2
        }

        public BlockingObjects blockingObjects = BlockingObjects.None;
    }
}
