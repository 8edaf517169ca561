using UnityEngine;

/// <summary>
/// One quick slot of mounted consumables. It shows the item's icon, count and rarity frame and
/// sends OnConsumeItemClick with its own object to the owner when tapped.
/// </summary>
public class InvenUI_ConsumeItem : MonoBehaviour
{
	public UILabel lebelItemCount;
	public UITexture spriteItemIcon;
	public UISprite spriteItemLine;

	private GameObject clickRecvTarget;
	private int index = -1;
	private ItemUIInfo item;

	/// <summary>
	/// Index of the item in the owner's consumable list; -1 when the slot holds an item that is no
	/// longer in that list, or nothing.
	/// </summary>
	public int getIndex
	{
		get { return index; }
	}

	public ItemUIInfo getItemUIInfo
	{
		get { return item; }
	}

	/// <summary>
	/// The slot starts empty. _type is the owner's kind of slot (0 inventory and mount popup, 1
	/// mission check); both look the same here.
	/// </summary>
	public void init(GameObject _clickRecvTarget, int _type)
	{
		clickRecvTarget = _clickRecvTarget;
		SetItem(0, null);
	}

	public void SetItem(int _index, ItemUIInfo _item)
	{
		item = _item;
		index = (_item == null) ? -1 : _index;

		if (item == null)
		{
			lebelItemCount.gameObject.SetActive(false);
			spriteItemIcon.gameObject.SetActive(false);
			spriteItemLine.gameObject.SetActive(false);
			return;
		}

		lebelItemCount.gameObject.SetActive(true);
		spriteItemIcon.gameObject.SetActive(true);
		spriteItemLine.gameObject.SetActive(true);

		lebelItemCount.text = item.amount.ToString();
		spriteItemIcon.mainTexture = DefineIcon.GetItemIconName_x80(item.itmeId);
		spriteItemLine.spriteName = DefineItem.GetSlotItemFrameName(item.rarity);
		spriteItemLine.MakePixelPerfect();
	}

	/// <summary>
	/// A mounted item that is no longer held: the slot keeps the id with the given count and has no
	/// list index.
	/// </summary>
	public void SetItem(string _itemId, int _count)
	{
		SetItem(-1, new ItemUIInfo(_itemId, _count));
	}

	public void SetItem(string _itemId, int _count, int _rarity)
	{
		ItemUIInfo info = new ItemUIInfo(_itemId, _count);
		info.rarity = (DefineItem.eRarity)_rarity;
		SetItem(-1, info);
	}

	void OnClick()
	{
		if (clickRecvTarget != null)
		{
			clickRecvTarget.SendMessage("OnConsumeItemClick", gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
