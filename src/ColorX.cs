using UnityEngine;

/// <summary>
/// Colour to text for rich-text tags: callers write "&lt;#" + hex + alpha digits + "&gt;".
/// </summary>
public static class ColorX
{
    /// <summary>
    /// Six upper-case hex digits for red, green and blue, no '#' and no alpha: white is "FFFFFF".
    /// </summary>
    public static string RGBToHex(this Color c)
    {
        return Byte(c.r) + Byte(c.g) + Byte(c.b);
    }

    static string Byte(float channel)
    {
        return Mathf.RoundToInt(Mathf.Clamp01(channel) * 255f).ToString("X2");
    }
}
