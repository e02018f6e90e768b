// Stand-in for Unity's AnimationCurve: only the type of the scripts' curve fields; nothing here
// evaluates a curve (LeanTween's setEase(AnimationCurve) eases linearly).
namespace UnityEngine
{
    public class AnimationCurve
    {
    }
}
