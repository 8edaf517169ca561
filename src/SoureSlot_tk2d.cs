/*
 * Holds one equipment slot and one item slot, and shows a source entry in whichever slot fits its
 * info type while hiding the other.
 */
using UnityEngine;

public class SoureSlot_tk2d : MonoBehaviour {
	
	public EquipSlot_tk2d equipSlot;
	public ItemSlot_tk2d itemSlot;
	
	public void init()
	{
		itemSlot.gameObject.SetActive(false);
		equipSlot.gameObject.SetActive(false);
	}
	
	public void SetSoure(EquipUIInfo _equipInfo)
	{
		itemSlot.gameObject.SetActive(false);
		equipSlot.SetEquipItem(_equipInfo);
	}

	public void SetSoure(ItemUIInfo _itemInfo)
	{
		equipSlot.gameObject.SetActive(false);
		itemSlot.SetItem(_itemInfo);
	}
	
	/// <summary>
	/// Applies the color to both slots, including the one that is hidden.
	/// </summary>
	public void SetColor(Color _color)
	{
		equipSlot.SetColor(_color);
		itemSlot.SetColor(_color);
	}
}
