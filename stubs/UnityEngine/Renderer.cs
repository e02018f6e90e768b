// Stand-in for Unity's Renderer: a component that draws its object; only its on/off switch is kept.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }
}
