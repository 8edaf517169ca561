using UnityEngine;

/// <summary>
/// Tab-style image button. Every press, release and click is reported to target as functionName
/// with an eButtonState, and the receiver swaps its own sprites. A disabled button (the active tab)
/// reports nothing.
/// </summary>
public class UIButtonImage : MonoBehaviour
{
	public enum eButtonState
	{
		OnPressTrue,
		OnPressFalse,
		OnClick,
	}

	public GameObject target;
	public string functionName;

	private bool m_disable = false;

	public void SetDisable(bool _disable)
	{
		m_disable = _disable;
	}

	void OnPress(bool isPressed)
	{
		Send(isPressed ? eButtonState.OnPressTrue : eButtonState.OnPressFalse);
	}

	void OnClick()
	{
		Send(eButtonState.OnClick);
	}

	private void Send(eButtonState _state)
	{
		if (m_disable) return;

		if (target != null && !string.IsNullOrEmpty(functionName))
		{
			target.SendMessage(functionName, _state, SendMessageOptions.DontRequireReceiver);
		}
	}
}
