/// <summary>
/// Keeps a tab button's icon in step with its press and disabled states. The normal and pressed
/// sprite names are stored on the object, and OnButton reports a click to its caller.
/// </summary>
[System.Serializable]
public class TabButton
{
	public UIButtonImage	button;
	public UISprite			spriteIcon;
	public string			normalIcon;
	public string			pressedIcon;

	public TabButton()
	{

	}

	public void SetIconName(string _normalIcon, string _pressedIcon)
	{
		normalIcon = _normalIcon;
		pressedIcon = _pressedIcon;
	}

	/// <summary>
	/// Returns true only for OnClick. Press down shows normalIcon and release shows pressedIcon;
	/// any other state changes nothing.
	/// </summary>
	public bool OnButton(UIButtonImage.eButtonState _state)
	{
		switch (_state)
		{
		case UIButtonImage.eButtonState.OnPressTrue:
			spriteIcon.spriteName = normalIcon;
			spriteIcon.MakePixelPerfect();
			return false;
		case UIButtonImage.eButtonState.OnPressFalse:
			spriteIcon.spriteName = pressedIcon;
			spriteIcon.MakePixelPerfect();
			return false;
		case UIButtonImage.eButtonState.OnClick:
			return true;
		}

		return false;
	}

	/// <summary>
	/// Disabling shows pressedIcon, and enabling shows normalIcon.
	/// </summary>
	public void SetDisable(bool _disable)
	{
		button.SetDisable(_disable);
		spriteIcon.spriteName = _disable ? pressedIcon : normalIcon;
		spriteIcon.MakePixelPerfect();		
	}
}
