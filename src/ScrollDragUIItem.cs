/*
 * Base input handler for items in a ScrollDragUI list, and for the list itself. Presses and drags
 * are forwarded to parentScrollUI. Holding for 0.5 s without dragging, or the list's push-out
 * test, selects the item and enlarges it to 1.1; on release OnTouchUp runs and the scale returns
 * to 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//스크롤을 제한 없이 사용하기 위한 스크롤 아이템
public class ScrollDragUIItem : MonoBehaviour
{
    public ScrollDragUIItem parentScrollUI;
    public Vector3 size;        // 오브젝트의 호출 사이즈 초기화시 받기 위한 수치
    protected bool isDrag = false;

    public GameObject parentDragUI;

    protected GameObject daraItem;
    protected bool itemSelect;
    protected bool isDown;

    /// <summary>
    /// Polls each frame; a release or any drag before 0.5 s ends it without selecting.
    /// </summary>
    IEnumerator ItemSelectCheck()
    {
        float startTime = Time.time;
        float endTime = 0.5f;

        while (true)
        {
            float time = Time.time - startTime;
            if (isDown == false || isDrag == true)
                break;

            if (time > endTime)
            {                
                OnItemSelect();
                break;
            }
            yield return null;
        }
    }

    public bool getIsDown() { return isDown; }
    public bool getItemSelect() { return itemSelect; }

    public virtual void OnDrag(Vector2 delta)
    {
        // A selected item keeps its drags from the list, so the list does not scroll while the
        // item is picked.
        if (itemSelect == true)
        {
            return;
        }

        if (parentScrollUI != null)
            parentScrollUI.OnDrag(delta);
        isDrag = true;
    }

    public virtual void OnPress(bool _isDown)
    {
        isDown = _isDown;

        if (parentScrollUI != null)
        parentScrollUI.OnPress(_isDown);

        if (isDown == true)
        {
            isDrag = false;
            StartCoroutine(ItemSelectCheck());
        }
        else if (isDown == false)
        {
            if (itemSelect == true)
            {                
                OnTouchUp();
                itemSelect = false;
                transform.localScale = Vector3.one;         //선택 사이즈가 커진거 다시 원위치
            }
        }
    }

    public virtual void OnItemSelect()
    {
        itemSelect = true;
        transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
    }

    public virtual void OnTouchUp()
    {

    }

	public virtual void OnScrollItemClick()
    {
        SoundManager.Instance.PlayUISound(eUISound.Button);
    }
}
