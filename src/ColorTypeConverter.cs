using UnityEngine;

public static class ColorTypeConverter
{
    /// <summary>
    /// "#RRGGBB", as used in TMP colour tags.
    /// </summary>
    public static string ToRGBHex(Color c)
    {
        return "#" + ToByte(c.r).ToString("X2") + ToByte(c.g).ToString("X2") + ToByte(c.b).ToString("X2");
    }

    private static int ToByte(float f)
    {
        return (int)(Mathf.Clamp01(f) * 255 + 0.5f);
    }
}
