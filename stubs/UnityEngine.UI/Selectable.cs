// Stand-in for uGUI's Selectable and ColorBlock: the base of the UI controls, with the
// interactable switch and the tint colours of each state.
namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor;
        public Color highlightedColor;
        public Color pressedColor;
        public Color disabledColor;
        public float colorMultiplier;
        public float fadeDuration;

        public static ColorBlock defaultColorBlock
        {
            get
            {
                ColorBlock c;
                c.normalColor = new Color(1f, 1f, 1f, 1f);
                c.highlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f);
                c.pressedColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 1f);
                c.disabledColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5019608f);
                c.colorMultiplier = 1f;
                c.fadeDuration = 0.1f;
                return c;
            }
        }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public ColorBlock colors = ColorBlock.defaultColorBlock;

        public virtual bool IsInteractable()
        {
            return interactable;
        }
    }
}
