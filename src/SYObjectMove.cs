/*
 * Moves this GameObject's local position between two points along an animation curve, after an
 * optional delay. It can play the move once, go there and back, loop it, or ping-pong it. Start
 * resets the playback state and calls OnEnable, which copies from and to into per-axis fields.
 * Each unpaused frame, process moves a single clock forward, or backward while ping is set, and
 * maps it onto the curve. When a run ends, EndMove snaps to the endpoint it reached and can notify
 * another object through SendMessage.
 */
using UnityEngine;

public class SYObjectMove : MonoBehaviour {
    public enum types
    {
        None,
        Once,		//	1회 진행 : (ex 0 -> (pos)1)
        Once_Pingpong,	//	2회 진행 : (ex 0 -> (pos)1 -> 0)
        Loop,		//	무한 반복 : (ex 0 -> (pos)1 -> 0(jump) -> (pos)1 -> 0 ...)
        Pingpong,	//	무한 반복 : (ex 0 -> (pos)1 -> 0 -> (pos)1 -> 0 ...)
    }
    public types	Type;
    public Vector3	from;
    public Vector3	to;
    public float	duration = 1;
    public AnimationCurve Curve;
    public float	delay;
    public bool	movex = true;
    public bool	movey = true;
    public bool	movez = true;
    public bool	pause;

    public GameObject EndCallObject;
    public string EndCallFunction;

    /// <summary>
    /// Clock that runs from 0 up to duration + delay. The first delay seconds only wait; the rest
    /// drive the curve.
    /// </summary>
    private float	time;
    private float	_duration;
    private float	fromx;
    private float	fromy;
    private float	fromz;
    private float	tox;
    private float	toy;
    private float	toz;
    private float	x;
    private float	y;
    private float	z;
    private float	value;

    public	float	timer;

    /// <summary>
    /// While true, time counts down and the object travels from to back toward from.
    /// </summary>
    private bool	ping;
    /// <summary>
    /// Becomes true once time first passes delay. Only after that does falling back below delay
    /// count as the end of a backward run.
    /// </summary>
    private bool	isstart = false;

    public void Start()
    {
        time = 0;
        ping = false;
        isstart = false;
        enabled = true;
        OnEnable();
    }

    public void Stop()
    {
        enabled = false;
    }

    public void Reverse()
    {
        // Puts the clock at the end of the move and plays it backward, so the object travels from
        // to toward from.
        time = duration + delay;
        ping = true;
        enabled = true;
    }

    void OnEnable()
    {
        // The endpoints are copied here, so edits to from or to take effect only when the
        // component is enabled again or Start runs.
        fromx = from.x;
        fromy = from.y;
        fromz = from.z;
        tox = to.x;
        toy = to.y;
        toz = to.z;
    }

    void Update()
    {
        if (!pause)
            process();
    }

    void process()
    {
        _duration = duration + delay;

        // A total length of zero or less ends the move at once, and EndMove runs without stepping
        // through the curve.
        if (_duration <= 0)
        {
            time = 0;
            enabled = false;
            EndMove();
            return;
        }

        
        if (ping)
            time -= Time.deltaTime;
        else
            time += Time.deltaTime;

        // A backward run reached the delay boundary. Pingpong turns forward again from delay. Once
        // and Once_Pingpong stop, and because ping is still set, EndMove snaps to from.
        if (isstart && time < delay)
        {
            if (Type == types.Pingpong)
            {
                time = delay;
                ping = false;
            }
            else if (Type == types.Once_Pingpong || Type == types.Once)
            {
                time = 0;
                enabled = false;
                EndMove();
            }
        }

        if (time > delay)
        {
            isstart = true;
            bool endmove = false;
            // A forward overrun. Loop jumps the clock back to delay, which makes the object
            // teleport to the start. Pingpong, and a forward Once_Pingpong, clamp to the end and
            // turn backward. Once stops there.
            if (time > _duration)
            {
                if (Type == types.Loop)
                {
                    time = delay;
                }
                else if (Type == types.Pingpong || (Type == types.Once_Pingpong && !ping))
                {
                    ping = true;
                    time = _duration;
                }
                else if (Type == types.Once)
                {
                    time = _duration;
                    enabled = false;
                    EndMove();
                    endmove = true;
                }
            }

            if (!endmove)
            {
                // Normalizes the clock past the delay. For example, with delay 0.5, duration 2 and
                // time 1.5, the curve is evaluated at 0.5. A curve output of 0 places the object
                // at from and 1 at to.
                value = Curve.Evaluate((time - delay) / duration);

                // An axis whose flag is off keeps its current local coordinate.
                if (movex)
                    x = fromx + (tox - fromx) * value;
                else
                    x = transform.localPosition.x;

                if (movey)
                    y = fromy + (toy - fromy) * value;
                else
                    y = transform.localPosition.y;

                if (movez)
                    z = fromz + (toz - fromz) * value;
                else
                    z = transform.localPosition.z;

                transform.localPosition = new Vector3(x, y, z);
            }
            
        }
        // Exposes the clock publicly so it can be inspected.
        timer = time;
    }

    void EndMove()
    {
        // Snapping places the object exactly on the endpoint even when the last frame step
        // overshot it. ping picks which end is used.
        if (duration > 0)
        {
            if (ping)
                transform.localPosition = from;
            else
                transform.localPosition = to;
        }

        // Passes this GameObject as the message argument. DontRequireReceiver means no error is
        // raised if the target has no matching method.
        if (EndCallObject != null)
            EndCallObject.gameObject.SendMessage(EndCallFunction, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
