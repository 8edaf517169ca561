/*
 * Equipment slot for the skill enchant popup's weapon list. SetScrollInfo applies an
 * EquipUIInfoSlot_Smithy, including its evolve value; select is drawn on spriteSelect and source
 * selection on its own spriteSourceSelect. A click on a filled slot plays the button sound and
 * sends OnEquipClick with this slot's GameObject to clickRecvTarget.
 */
using UnityEngine;

public class ItemSmithyEquip_1 : ItemEquipSlot
{
	public UISprite spriteSourceSelect;
	
	bool sourceSelect = false;
	
	public bool GetSourceSelect()
	{
		return sourceSelect;
	}
	
	public override void SetScrollInfo (int _index, object _obj)
	{
		EquipUIInfoSlot_Smithy info = (EquipUIInfoSlot_Smithy)_obj;
		
		if(_obj != null)
		{	
			SetEquipItem(info.index, info.equipInfo, info.evolve);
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
		sourceSelect = _select;
		spriteSourceSelect.gameObject.SetActive(sourceSelect);
	}
	
	public override void SetSelect(bool _select)
	{
		select = _select;
		spriteSelect.gameObject.SetActive(select);
	}
	
	public void Action(bool _action)
	{
		UISpriteAnimation animation = spriteSelect.gameObject.GetComponent<UISpriteAnimation>();
		
		if(animation.enabled == _action)
		{
			return;
		}
		
		animation.enabled = _action;
		
		// Switching the animation off puts the frame back to its plain sprite.
		if(!_action)
		{
			spriteSelect.spriteName = "frame_box1_80";
			spriteSelect.MakePixelPerfect();
		}
	}
	
	protected override void OnClick ()
	{
		if (equip != null) {
			// While the sell popup is open, clicks on mounted equipment are ignored.
			if(SYPopupManager.Instance.NowPopupIndex == Popup_Index.Smithy_SellItem && equip.mounting)
			{
				return;
			}
			
			SoundManager.Instance.PlayUISound(eUISound.Button);
			clickRecvTarget.SendMessage("OnEquipClick", gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
