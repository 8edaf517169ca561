/*
 * Forwards a scroll item's drags and presses to parentScrollUI, set by AddDragItem, and calls
 * OnScrollItemClick only on a release with no drag since the press.
 */
using UnityEngine;

public class PageDragUIItem : MonoBehaviour
{
	public PageDragUIItem parentScrollUI;
	protected bool isDrag;

	public virtual void OnDrag(Vector2 delta)
	{
		parentScrollUI.OnDrag(delta);
		isDrag = true;
	}

	public virtual void OnPress(bool isDown)
	{
		parentScrollUI.OnPress(isDown);
		
		if(isDown == true)
		{
			isDrag = false;
		}
		else
		{
			if (isDrag == false)
			{
				OnScrollItemClick();
			}
		}
	}
	
	public virtual void OnScrollItemClick()
	{
		
	}
}
