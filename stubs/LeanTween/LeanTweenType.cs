// Stand-in for LeanTween's LeanTweenType: the ease names the game uses. All ease linearly
// except punch, which goes out towards the target and back to the start (see LTDescr).
public enum LeanTweenType
{
    linear = 1,
    easeOutQuad = 2,
    easeInCubic = 3,
    easeOutCubic = 4,
    easeInOutCubic = 5,
    easeOutQuart = 6,
    easeInOutSine = 7,
    easeOutElastic = 8,
    punch = 9
}
