/*
 * Scroll slot for one smithy equipment entry. SetScrollInfo takes an EquipUIInfoSlot_Smithy, or
 * null to empty the slot, and applies its item, its two selection flags and its animation state,
 * all drawn on the single spriteSelect frame. OnClick reaches the base slot only while
 * sourceSelect is false.
 */
using UnityEngine;

public class ItemSmithyEquip : ItemEquipSlot {
	
	bool sourceSelect = false;
	
	public override void SetScrollInfo (int _index, object _obj)
	{
		EquipUIInfoSlot_Smithy info = (EquipUIInfoSlot_Smithy)_obj;
		
		if(_obj != null)
		{	
			SetEquipItem(info.index, info.equipInfo);
			SetSelect(info.select);
			SetSourceSelect(info.sourceSelect);
			Action(info.action);
		}
		else
		{
			SetEquipItem(0, null);
		}
	}
	
	public void SetSourceSelect(bool _select)
	{
		if(select == _select)
		{
			return;
		}
		
		select = _select;
		spriteSelect.gameObject.SetActive(select);	
		spriteSelect.spriteName = "frame_box4_80";
		spriteSelect.MakePixelPerfect();
	}
	
	public override void SetSelect(bool _select)
	{
		if(sourceSelect == _select)
		{
			return;
		}
		
		sourceSelect = _select;
		spriteSelect.gameObject.SetActive(sourceSelect);	
		spriteSelect.spriteName = "frame_box1_80";
		spriteSelect.MakePixelPerfect();
	}
	
	public void Action(bool _action)
	{
		// Does nothing when the animation already matches _action; any change also calls
		// SetSelect(true).
		UISpriteAnimation animation = spriteSelect.gameObject.GetComponent<UISpriteAnimation>();
		
		if(animation.enabled == _action)
		{
			return;
		}
		
		animation.enabled = _action;
		SetSelect(true);
	}
	
	protected override void OnClick ()
	{		
		if(sourceSelect)
		{
			return;
		}
		
		base.OnClick();
	}
}
