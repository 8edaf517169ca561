using UnityEngine;

/// <summary>
/// Button that scales its target while pressed and, on click, sends functionName to
/// clickRecvTarget. Screens switch it off through enabled; a disabled button neither scales nor
/// sends.
/// </summary>
public class UIScaleButton : MonoBehaviour
{
	public Transform tweenTarget;
	public GameObject clickRecvTarget;
	public string functionName;		// Class function name

	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;

	Vector3 mScale;
	bool mStarted = false;

	void Start()
	{
		if (!mStarted)
		{
			mStarted = true;
			if (tweenTarget == null) tweenTarget = transform;
			mScale = tweenTarget.localScale;
		}
	}

	void OnPress(bool isPressed)
	{
		if (!enabled) return;

		if (!mStarted) Start();
		TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) : mScale).method = UITweener.Method.EaseInOut;
	}

	void OnClick()
	{
		// SendMessage reaches disabled components too, so the enabled check is made here.
		if (!enabled) return;

		if (clickRecvTarget != null && !string.IsNullOrEmpty(functionName))
		{
			clickRecvTarget.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
		}
	}
}
