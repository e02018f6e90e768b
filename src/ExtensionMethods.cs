using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers used across the menus and tiles: vector copies with one axis changed, linear
/// remapping, whitespace stripping and setting a toggle without firing its callbacks.
/// </summary>
public static class ExtensionMethods
{
    public static Vector3 MoveXTo(this Vector3 v, float x)
    {
        return new Vector3(x, v.y, v.z);
    }

    public static Vector3 MoveYTo(this Vector3 v, float y)
    {
        return new Vector3(v.x, y, v.z);
    }

    public static Vector3 AddXTo(this Vector3 v, float dx)
    {
        return new Vector3(v.x + dx, v.y, v.z);
    }

    /// <summary>
    /// Maps value linearly from [from1, to1] onto [from2, to2]; 5 in 0..10 onto 0..100 gives 50.
    /// </summary>
    public static float Remap(this float value, float from1, float to1, float from2, float to2)
    {
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }

    /// <summary>
    /// Remap, kept inside the target range; 150 in 0..100 onto 0..10 gives 10.
    /// </summary>
    public static float RemapClamped(this float value, float from1, float to1, float from2, float to2)
    {
        return Mathf.Clamp(Remap(value, from1, to1, from2, to2), Mathf.Min(from2, to2), Mathf.Max(from2, to2));
    }

    /// <summary>
    /// Removes every whitespace character (spaces, tabs, '\r', '\n'), not only the ends.
    /// </summary>
    public static string stripWhitespace(this string s)
    {
        StringBuilder sb = new StringBuilder(s.Length);
        foreach (char c in s)
        {
            if (!char.IsWhiteSpace(c))
                sb.Append(c);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Sets the toggle's state without calling its onValueChanged listeners.
    /// </summary>
    public static void Set(this Toggle toggle, bool value)
    {
        toggle.SetIsOnWithoutNotify(value);
    }
}
