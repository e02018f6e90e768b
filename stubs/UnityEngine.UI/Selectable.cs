// Stand-in for uGUI's Selectable and ColorBlock: the base of the UI controls, with the
// interactable switch and the normal tint colour.
namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor;

        public static ColorBlock defaultColorBlock
        {
            get
            {
                ColorBlock c;
                c.normalColor = new Color(1f, 1f, 1f, 1f);
                return c;
            }
        }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
    }
}
