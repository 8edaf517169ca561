using UnityEngine;

/// <summary>
/// tk2dUISpriteAnimator
/// Extends tk2dSpriteAnimator and overrides LateUpdate to use tk2dUITime.
/// </summary>
[AddComponentMenu("2D Toolkit/UI/Core/tk2dUISpriteAnimator")]
public class tk2dUISpriteAnimator : tk2dSpriteAnimator
{
    /// <summary>
    /// Advances the animation by tk2dUITime rather than scaled time, so it still moves when the
    /// game is paused.
    /// </summary>
    public override void LateUpdate()
    {
        UpdateAnimation(tk2dUITime.deltaTime);
    }
}
