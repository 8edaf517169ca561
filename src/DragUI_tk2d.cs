/*
 * Moves items between DragUISlots by dragging. SelectItem reparents an item under this object and
 * records its source slot, DragItem places it at the given local x and y, and RaycastItem, on
 * mouse-button release, drops it into the slot under the pointer or back into the source slot.
 */
using UnityEngine;

public class DragUI_tk2d : DragUI
{
	public tk2dCamera uiCamera;

	protected override void RaycastItem()
	{
		if (selectItem == null)
		{
			return;
		}

		//...슬롯 장착 판단...
		if (TouchDefine.CheckNguiPick() == false)
		{
			Ray ray = uiCamera.camera.ScreenPointToRay(TouchDefine.GetTouchPos(0));
			RaycastHit hitInfo;
			if (Physics.Raycast(ray, out hitInfo) == true)
			{
				if (Input.GetMouseButtonUp(0))
				{
					DragUISlot targetSlot = hitInfo.collider.GetComponent<DragUISlot>();
					//...아이템을 놓은 곳에 슬롯이 있다면 아이템을 UI 아이템 자식으로 이동한다.
					if (targetSlot != null)
					{
						var targetItem = targetSlot.GetItem();
						if (targetItem == null)
						{
							SetItem(targetSlot);
						}
						else
						{
							// An occupied target swaps: its item goes to the source slot before
							// the selected item fills the target.
							selectSlot.SetItem(targetItem);
							SetItem(targetSlot);
						}
					}
					else
					{
						SetItem(selectSlot);
					}
				}
			}
			else
			{
				if (Input.GetMouseButtonUp(0))
				{
					SetItem(selectSlot);
				}
			}
		}
	}

	//...슬롯에 아이템을 장착한다...
	protected override void SetItem(DragUISlot _selectSlot)
	{
		_selectSlot.SetItem(selectItem);
		
		// Clearing both ends the drag, so RaycastItem and DragItem return early until the next
		// SelectItem.
		selectSlot = null;
		selectItem = null;
	}

	//...슬롯에 있는 아이템 선택...
	public override void SelectItem(DragUISlot _slot, Transform _item)
	{
		selectSlot = _slot;
		selectItem = _item;
		
		_item.parent = transform;
	}

	//...선택된 아이템 드래그...
	public override void DragItem(Vector2 _delta)
	{
		if (selectItem == null)
		{
			return;
		}
		
		Vector3 scolePos = selectItem.localPosition;
		scolePos.x = _delta.x;
		scolePos.y = _delta.y;
		scolePos.z = -150;
		selectItem.localPosition = scolePos;
	}
}
