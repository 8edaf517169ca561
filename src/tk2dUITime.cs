/*
 * Keeps a UI time step that ignores Time.timeScale.
 */
using UnityEngine;

/// <summary>
/// Utility class for UI component timing.
/// </summary>
public static class tk2dUITime
{
    private static float _deltaTime = 1.0f / 60.0f;
    public static float deltaTime { get { return _deltaTime; } }

    private static double lastRealTime;

    public static void Init()
    {
        lastRealTime = Time.realtimeSinceStartup;
        _deltaTime = Time.maximumDeltaTime;
    }

    public static void Update()
    {
        float time = Time.realtimeSinceStartup;
        if (Time.timeScale < 0.001f)
        {
            // When time is nearly paused, uses real elapsed time capped at 1/15 second.
            _deltaTime = Mathf.Min(1.0f / 15.0f, (float)(time - lastRealTime));
        }
        else
        {
            // Undoes scaling; for example, deltaTime 0.008 at timeScale 0.5 gives 0.016.
            _deltaTime = Time.deltaTime / Time.timeScale;
        }
        lastRealTime = time;
    }
}
