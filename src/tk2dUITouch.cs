using UnityEngine;

/// <summary>
/// Helper struct for working with tk2d-based touch input.
/// </summary>
public struct tk2dUITouch
{
    /// <summary>
    /// Finger id given to touches that come from the mouse pointer.
    /// </summary>
    public const int MOUSE_POINTER_FINGER_ID = 9999;

    /// <summary>
    /// Initial init from Unity's TouchPhase.
    /// </summary>
    public tk2dUITouch(TouchPhase _phase, int _fingerId, Vector2 _position, Vector2 _deltaPosition, float _deltaTime) : this()
    {
        phase = _phase;
        fingerId = _fingerId;
        position = _position;
        deltaPosition = _deltaPosition;
        deltaTime = _deltaTime;
    }

    /// <summary>
    /// Initial init from Unity's Touch class.
    /// </summary>
    public tk2dUITouch(Touch touch) : this()
    {
        phase = touch.phase;
        fingerId = touch.fingerId;
        position = touch.position;
        deltaPosition = touch.deltaPosition;
        deltaTime = touch.deltaTime;
    }

    /// <summary>
    /// Setters are private, so a touch cannot be changed after it is built.
    /// </summary>
    public TouchPhase phase { get; private set; }
    public int fingerId { get; private set; }
    public Vector2 position { get; private set; }
    public Vector2 deltaPosition { get; private set; }
    public float deltaTime { get; private set; }

    /// <summary>
    /// Comma-separated in the order phase, fingerId, position, deltaPosition, deltaTime.
    /// </summary>
    public override string ToString()
    {
        return phase.ToString() + "," + fingerId + "," + position + "," + deltaPosition + "," + deltaTime;
    }
}
