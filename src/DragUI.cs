using UnityEngine;

/// <summary>
/// Drag-and-drop between DragUISlots. A slot hands its item over with SelectItem, DragItem moves it,
/// and on release RaycastItem (run every frame) decides where it lands. Without a drop target the
/// item goes back to the slot it came from.
/// </summary>
public class DragUI : MonoBehaviour
{
	protected Transform selectItem;		// the item being dragged
	protected DragUISlot selectSlot;	// the slot it was taken from

	void Update()
	{
		RaycastItem();
	}

	protected virtual void RaycastItem()
	{
		if (selectItem == null)
		{
			return;
		}

		if (Input.GetMouseButtonUp(0))
		{
			SetItem(selectSlot);
		}
	}

	protected virtual void SetItem(DragUISlot _selectSlot)
	{
		_selectSlot.SetItem(selectItem);

		selectSlot = null;
		selectItem = null;
	}

	public virtual void SelectItem(DragUISlot _slot, Transform _item)
	{
		selectSlot = _slot;
		selectItem = _item;

		_item.parent = transform;
	}

	public virtual void DragItem(Vector2 _delta)
	{
		if (selectItem == null)
		{
			return;
		}

		Vector3 pos = selectItem.localPosition;
		pos.x += _delta.x;
		pos.y += _delta.y;
		selectItem.localPosition = pos;
	}
}
