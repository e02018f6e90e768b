// Stand-in for the Android vibration plug-in: each call is logged.
using UnityEngine;

public static class Vibration
{
    public static void Vibrate(long milliseconds)
    {
        Debug.Log("Vibrate " + milliseconds + " ms");
    }

    public static void Vibrate(long[] pattern, int repeat)
    {
        Debug.Log("Vibrate pattern " + string.Join(",", pattern) + " repeat " + repeat);
    }
}
