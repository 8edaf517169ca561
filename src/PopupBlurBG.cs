/*
 * Fades a UITexture in from transparent to opaque over 0.3 seconds when the object starts, using a
 * sine ease-out curve on the alpha channel.
 */
using UnityEngine;
using System.Collections;

public class PopupBlurBG : MonoBehaviour
{
    public UITexture texture;
    

    void Start()
    {
        StartCoroutine(Blur());
    }

    protected IEnumerator Blur()
    {
        float startTime = Time.time;
        float playColorTime = 0.3f;

        while (true)
        {
            float time = Time.time - startTime;
            texture.color = new Color(1, 1, 1, Action(time, playColorTime, 1, 0));

            // The loop breaks only after the frame where time passed 0.3. On that frame Action has
            // already returned the target, so the final alpha is exactly 1.
            if (time > playColorTime)
                break;

            yield return null;
        }
    }

    /// <summary>
    /// Interpolates from _actionStar to _actionTarget along a quarter sine wave, which moves fast
    /// at first and slows near the end. For example, at half the play time sin(0.785) is about
    /// 0.707, so a 0-to-1 fade is about 71% done. At or after the play time it returns the target
    /// itself.
    /// </summary>
    protected float Action(float _time, float _actionPlayTime, float _actionTarget, float _actionStar)
    {
        if (_time < _actionPlayTime)
        {
            float temp = Mathf.Sin(_time / _actionPlayTime * 1.57f);
            return temp * (_actionTarget - _actionStar) + _actionStar;
        }
        else
            return _actionTarget;
    }
}
