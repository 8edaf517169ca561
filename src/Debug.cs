/*
 * Stands in for UnityEngine.Debug, because a class in the global namespace is found before types
 * imported by a using directive, so an unqualified Debug resolves here. Every logging and drawing
 * method has an empty body and Conditional("ENABLE_LOG"), so calls to them are removed when
 * compiled, arguments included, unless the caller defines that symbol. Only the two properties
 * reach Unity, passing straight through to UnityEngine.Debug.
 */
using UnityEngine;
using System.Diagnostics;
public class Debug
{
    public Debug()
    {
    }

    /// <summary>
    /// The Conditional check is made at each call site, not here: a caller compiled without
    /// ENABLE_LOG loses the whole call, so a message built by string concatenation or a method call
    /// is never evaluated.
    /// </summary>
    [System.Diagnostics.ConditionalAttribute("ENABLE_LOG")]
    public static void Break()
    {
    }
    [System.Diagnostics.ConditionalAttribute("ENABLE_LOG")]
    public static void ClearDeveloperConsole()
    {

    }
    [System.Diagnostics.ConditionalAttribute("ENABLE_LOG")]
    public static void DebugBreak()
    {
    }
    [System.Diagnostics.ConditionalAttribute("ENABLE_LOG")]
    public static void DrawLine(Vector3 start, Vector3 end)
    {
    }
    [System.Diagnostics.ConditionalAttribute("ENABLE_LOG")]
    public static void DrawLine(Vector3 start, Vector3 end, Color color)
    {

    }
    [System.Diagnostics.ConditionalAttribute("ENABLE_LOG")]
    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
    {

    }
    [System.Diagnostics.ConditionalAttribute("ENABLE_LOG")]
    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest)
    {

    }
    [System.Diagnostics.ConditionalAttribute("ENABLE_LOG")]
    public static void DrawRay(Vector3 start, Vector3 dir)
    {

    }
    [System.Diagnostics.ConditionalAttribute("ENABLE_LOG")]
    public static void DrawRay(Vector3 start, Vector3 dir, Color color)
    {

    }
    [System.Diagnostics.ConditionalAttribute("ENABLE_LOG")]
    public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
    {

    }
    [System.Diagnostics.ConditionalAttribute("ENABLE_LOG")]
    public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest)
    {

    }
    [System.Diagnostics.ConditionalAttribute("ENABLE_LOG")]
    public static void Log(object message)
    {

    }
    [System.Diagnostics.ConditionalAttribute("ENABLE_LOG")]
    public static void Log(object message, UnityEngine.Object context)
    {

    }
    [System.Diagnostics.ConditionalAttribute("ENABLE_LOG")]
    public static void LogError(object message)
    {

    }
    [System.Diagnostics.ConditionalAttribute("ENABLE_LOG")]
    public static void LogError(object message, UnityEngine.Object context)
    {

    }
    [System.Diagnostics.ConditionalAttribute("ENABLE_LOG")]
    public static void LogException(System.Exception exception)
    {

    }
    [System.Diagnostics.ConditionalAttribute("ENABLE_LOG")]
    public static void LogException(System.Exception exception, UnityEngine.Object context)
    {

    }
    [System.Diagnostics.ConditionalAttribute("ENABLE_LOG")]
    public static void LogWarning(object message)
    {

    }
    [System.Diagnostics.ConditionalAttribute("ENABLE_LOG")]
    public static void LogWarning(object message, UnityEngine.Object context)
    {

    }

    /// <summary>
    /// Reads and writes go directly to Unity's own property, so this member works whether or not
    /// ENABLE_LOG is defined.
    /// </summary>
    public static bool developerConsoleVisible
    {
        get
        {
            return UnityEngine.Debug.developerConsoleVisible;
        }
        set
        {
            UnityEngine.Debug.developerConsoleVisible = value;
        }
    }

    // 摘要:
    //     In the Build Settings dialog there is a check box called "Development Build".
    public static bool isDebugBuild
    {
        // Forwards Unity's flag unchanged and has no setter.
        get
        {
            return UnityEngine.Debug.isDebugBuild;
        }
    }
}
