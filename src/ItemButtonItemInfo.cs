/*
 * A scroll-list row for a battle consumable. SetScrollInfo unpacks a dictionary row and passes its
 * fields to init. init fills the labels, the rarity frame and the background, and works out how
 * many uses are left. The remaining count caps the held quantity at nine and subtracts the uses
 * already spent; at zero or below the row is disabled and shows the off frame. Clicking an enabled
 * row closes all popups and asks the game logic to use the item by its stored id.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemButtonItemInfo : ScrollUIItem_ScaleButton
{
	public UILabel labelItemName, labelItemEa, labelDescription;

	public UISprite spritebattlepopuplistfame, spriteIconCant, spriteLine, spriteBg;
	
	public UITexture spriteItemIcon;
	
	private string itemId;

	private int itemMaxCount;
	
	public override void SetScrollInfo (int _index, object _obj)
	{
		index = _index;

		base.SetScrollInfo (_index, _obj);

		Dictionary<string,object> infoData = (Dictionary<string,object>)_obj;
		
		// The row dictionary must hold itemid, itemCount, UseItem, rarity, description and name; a
		// missing key or a non-integer count throws here.
		init(infoData["itemid"].ToString(), int.Parse(infoData["itemCount"].ToString()),int.Parse(infoData["UseItem"].ToString()), int.Parse(infoData["rarity"].ToString()), infoData["description"].ToString(), infoData["name"].ToString() );
	}

	public void init(string _id, int _count, int _useCount, int _rarity, string _description, string _name)
	{
		itemMaxCount = 9;

		itemId = _id;

		spriteItemIcon.mainTexture = DefineIcon.GetItemIconName_x80(_id);
		
		labelItemName.text = _name;

		labelDescription.text = _description;
		
		spriteLine.spriteName = DefineItem.GetSlotItemFrameName( (DefineItem.eRarity)_rarity );
		
		spriteLine.MakePixelPerfect();
		
		spriteBg.spriteName = DefineItem.GetSlotItemBGName( (DefineItem.eRarity)_rarity, true);
		
		spriteBg.MakePixelPerfect();

		// The held count is capped at itemMaxCount before uses are subtracted: 12 held and 2 used
		// gives 9 - 2 = 7, shown as "7 / 9"; 3 held and 3 used gives 0 and disables the row.
		int itemCount = (_count > itemMaxCount?itemMaxCount:_count) - _useCount;

		labelItemEa.text = itemCount + " / " + itemMaxCount;	

		if(itemCount <= 0)
		{
			disable = true;
			
			spriteIconCant.spriteName = "icon_cant";
			
			spriteIconCant.MakePixelPerfect();
			
			spritebattlepopuplistfame.spriteName = "battle_popup_listframe_off";
			
			spritebattlepopuplistfame.MakePixelPerfect();
		}
		else
		{
			disable = false;
			
			spritebattlepopuplistfame.spriteName = "battle_popup_listframe_on";
			
			spritebattlepopuplistfame.MakePixelPerfect();
			
			spriteIconCant.spriteName = "icon_can";
			
			spriteIconCant.MakePixelPerfect();
		}
	}
	
	public override void OnScrollItemClick ()
	{
		// Rows with no remaining uses ignore clicks, so runUseItem is never asked for an item with
		// none left.
		if(disable)
		{
			return;
		}
		
		SYPopupManager.Instance.closeAll();
		
		SYGameLogicProcess.Instance.runUseItem(itemId);
	}
}
