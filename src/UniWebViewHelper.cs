using UnityEngine;
using System;

/// <summary>
/// Utility class of UniWebView.
/// Contains different helper methods that provide various function in UniWebView.
/// </summary>
public class UniWebViewHelper {

    /// <summary>
    /// Determines if the current running iOS device has a Retina display.
    /// Always returns <c>false</c> on non-iOS platform and normal iOS devices.
    /// </summary>
    [Obsolete("RunningOnRetinaIOS() is deprecated in ver1.7.0. Use ScreenHeight() and ScreenWidth() and set inset based on that instead.", true)]
    public static bool RunningOnRetinaIOS() {
        return false;
    }
        
    /// <summary>
    /// Gets the current screen height.
    /// </summary>
    public static int screenHeight {
        // Returns Screen.height in pixels on every platform.
        get {
            return Screen.height;
        }
    }
    
    /// <summary>
    /// Gets the current screen width.
    /// </summary>
    public static int screenWidth {
        get {
            return Screen.width;
        }
    }
}
