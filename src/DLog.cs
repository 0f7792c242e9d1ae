using UnityEngine;

/// <summary>
/// Debug logger: one line on the log, optionally tagged with a colour.
/// </summary>
public static class DLog
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }

    public static void Log(string message, Color color)
    {
        Debug.Log("<color=" + ColorTypeConverter.ToRGBHex(color) + ">" + message + "</color>");
    }
}
