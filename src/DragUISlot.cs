using UnityEngine;

/// <summary>
/// One slot of a DragUI holding at most one item Transform. Dragging from the slot hands the item
/// to the DragUI; the DragUI puts it back into this or another slot with SetItem.
/// </summary>
public class DragUISlot : MonoBehaviour
{
	protected Transform item;
	protected DragUI dragUI;
	protected GameObject clickRecvTarget;	// receives the slot's messages
	protected bool drag = false;			// true from the first drag event until the next press

	public virtual void init(DragUI _dragUI, GameObject _clickRecvTarget)
	{
		dragUI = _dragUI;
		clickRecvTarget = _clickRecvTarget;
	}

	public virtual void SetItem(Transform _item)
	{
		item = _item;
		if (item != null)
		{
			item.parent = transform;
			item.localPosition = Vector3.zero;
		}
	}

	public Transform GetItem()
	{
		return item;
	}

	public virtual void DestroyItem(Transform _item)
	{
		if (_item != null)
		{
			Destroy(_item.gameObject);
		}
		item = null;
	}

	protected virtual void OnPress(bool isDown)
	{
		if (isDown)
		{
			drag = false;
		}
	}

	/// <summary>
	/// The first drag event hands the item to the DragUI; every event moves it.
	/// </summary>
	protected virtual void OnDrag(Vector2 delta)
	{
		drag = true;

		if (item != null)
		{
			dragUI.SelectItem(this, item);
			item = null;
		}
		dragUI.DragItem(delta);
	}

	/// <summary>
	/// A tap without a drag on a slot holding an item is reported as OnSlotClick with the item.
	/// </summary>
	protected virtual void OnClick()
	{
		if (!drag && item != null && clickRecvTarget != null)
		{
			clickRecvTarget.SendMessage("OnSlotClick", item.gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
