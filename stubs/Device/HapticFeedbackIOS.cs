// Stand-in for the iOS haptic-feedback bridge: each call is logged.
using UnityEngine;

public static class HapticFeedbackIOS
{
    public static void initSelectionFeedback()
    {
        Debug.Log("Haptics: selection feedback ready");
    }

    public static void initImpactFeedback(int style)
    {
        Debug.Log("Haptics: impact feedback ready (style " + style + ")");
    }

    public static void initNotificationFeedback()
    {
        Debug.Log("Haptics: notification feedback ready");
    }
}
