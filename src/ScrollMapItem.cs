/*
 * Base for scroll-map items: drag and press are forwarded to parentScrollUI, and a release with no
 * drag since the press counts as a click, which plays the button sound.
 */
using UnityEngine;

public class ScrollMapItem : MonoBehaviour 
{
	public ScrollMapItem parentScrollUI;
	protected bool isDrag = false;					// 드래그 중인지 아닌지 체크
	
	public virtual void OnDrag(Vector2 _delta)
	{
		parentScrollUI.OnDrag(_delta);
		isDrag = true;
	}
	
	public virtual void OnPress(bool _isDown)
	{
		parentScrollUI.OnPress(_isDown);
		if (_isDown == true)
		{
			isDrag = false;
		}
		else
		{
			if (!isDrag) OnScrollItemClick();
		}
	}
	
	public virtual void OnScrollItemClick()
	{
		SoundManager.Instance.PlayUISound(eUISound.Button);
	}
}
