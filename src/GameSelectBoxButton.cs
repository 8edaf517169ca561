/*
 * Adds press and hover scaling and click forwarding to a select box. The tween target's resting
 * scale is captured once in Start and is then the base for every tween. Presses, hovers and clicks
 * are all ignored while disable is set. A click is relayed by SendMessage to clickRecvTarget under
 * functionName.
 */
using UnityEngine;

public class GameSelectBoxButton : GameSelectBox
{
    public Transform tweenTarget;
	public GameObject clickRecvTarget;
    public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
    public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
    public float duration = 0.2f;
	
	public string functionName;         // Class function name
	protected bool disable = false;
	
	Vector3 mScale;
	bool mStarted = false;

	/// <summary>
	/// 초기화
	/// </summary>
	public override void init (BoxObject selectBox)
	{
        base.init(selectBox);
		// Setting this before Start runs means mScale is read from the box's transform instead of
		// falling back to this object's.
		tweenTarget = selectBox.transform;
	}

	public void Start ()
	{
		// mStarted lets OnPress and OnHover call Start lazily without capturing the scale a second
		// time mid-tween.
		if (!mStarted)
		{
			mStarted = true;
			if (tweenTarget == null) tweenTarget = transform;
            mScale = tweenTarget.localScale;
		}
	}

    public void OnPress(bool isPressed)
    {
		if (!disable)
		{
			if (!mStarted) Start();
			// Pressed scale wins. On release the scale returns to hover size only if the pointer
			// still highlights this object, otherwise to rest. Example: a resting scale of 1
			// tweens to 1.05 when pressed and to 1.1 when hovered.
			TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ?
				Vector3.Scale(mScale, pressed) : (UICamera.IsHighlighted(gameObject) ? Vector3.Scale(mScale, hover) : mScale)).method = UITweener.Method.EaseInOut;
		}
    }

    public void OnHover (bool isOver)
    {
		if (!disable)
		{
			if (!mStarted) Start();
			TweenScale.Begin(tweenTarget.gameObject, duration, isOver ? Vector3.Scale(mScale, hover) : mScale).method = UITweener.Method.EaseInOut;
		}
    }

    public void OnClick()
    {
        if(!disable)
        {
			clickRecvTarget.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
        }
    }
}
