/*
 * Static helpers that expose Unity's current screen dimensions in pixels, read fresh on every
 * access.
 */
using System;

public class UniWebViewHelper
{
    /// <summary>
    /// The true flag makes any call a compile error.
    /// </summary>
    [Obsolete("RunningOnRetinaIOS() is deprecated in ver1.7.0. Use ScreenHeight() and ScreenWidth() and set inset based on that instead.", true)]
    public static bool RunningOnRetinaIOS()
    {
        return false;
    }

    public static int screenHeight
    {
        get { return UnityEngine.Screen.height; }
    }

    public static int screenWidth
    {
        get { return UnityEngine.Screen.width; }
    }
}
