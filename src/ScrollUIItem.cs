/*
 * Forwards an item's presses and drags to the ScrollUI in parentScrollUI, and treats a release
 * with no drag since the press as a click, which plays the button sound. parentScrollUI must be
 * assigned before input arrives, as AddDragItem does.
 */
using UnityEngine;

// 항목에 넣어 줄 스크롤 수신기
public class ScrollUIItem : MonoBehaviour
{
    public ScrollUIItem parentScrollUI;
    protected bool isDrag = false;
    int m_index = 0;

    public int index { get { return m_index; } set { m_index = value; } }

    public virtual void SetScrollInfo(int _index, System.Object _obj, GameObject _targetObj) { }
    public virtual void SetScrollInfo(int _index, System.Object _obj) { }

	public virtual void OnDrag(Vector2 delta)
    {
        parentScrollUI.OnDrag(delta);
        isDrag = true;
    }

	public virtual void OnPress(bool isDown)
    {
        parentScrollUI.OnPress(isDown);

        if (isDown == true)
        {
            isDrag = false;
        }
        else if (isDrag == false)
        {
            OnScrollItemClick();
        }
    }
    
	public virtual void OnScrollItemClick()
    {
        SoundManager.Instance.PlayUISound(eUISound.Button);
    }
}
