/*
 * Renders one scroll-list row in one of two modes: a craftable entry or a potion that can be
 * bought. The mode depends on which key the row's dictionary carries. SetScrollInfo routes to one
 * of two init overloads, and each stores its own info object and nulls the other, so OnOkClick can
 * tell the mode by which field is non-null. In craft mode the button pushes a popup carrying the
 * info and the target object. In potion mode the click checks cash, points and the stack limit
 * before sending a one-unit purchase. resultBuyPotion then writes the returned balances and items
 * into shared game data and refreshes the count label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemExchang : ScrollUIItem {
	
	public UILabel labelName;
	public UILabel labelType;
	public UILabel labelItemCount;
	public UISprite spriteLine;
	public UITexture spriteIcon;
	public UISprite spriteBg;
	public UILabel labelButtonText;
	public GameObject objCost;
	public UISprite spriteMoneyIcon;
	public UILabel labelCost;
	public UIScaleButton button;

	/// <summary>
	/// After any init call exactly one of these two is non-null; OnOkClick tests itemCreatInfo
	/// first and itemBuyPotion second.
	/// </summary>
	private ItemUICreatInfo itemCreatInfo;
	private ItemUIBuyPotion itemBuyPotion;
	/// <summary>
	/// Target object handed in by the scroll list and passed on to the craft popup; the
	/// single-argument craft init leaves it as it was.
	/// </summary>
	private GameObject obj;
	
	public override void SetScrollInfo( int _index , object _obj , GameObject _targetObj)
	{
		index = _index;
		// The cast requires the row data to be a Dictionary<string, object>. When "CreatItem" is
		// absent, "BuyPotion" is read by indexer, so it must be present or a KeyNotFoundException
		// is thrown.
		Dictionary<string , object> dic = (Dictionary<string , object>)_obj;
		if(dic.ContainsKey("CreatItem"))
		{
			init((ItemUICreatInfo)dic["CreatItem"] , _targetObj);
		}
		else
		{
			init((ItemUIBuyPotion)dic["BuyPotion"] , _targetObj);
		}
	}
	
	public void init(ItemUICreatInfo _itemCreatInfo , GameObject _obj)
	{
		obj = _obj;
		init(_itemCreatInfo);
		
	}
	/// <summary>
	/// Switches the row to craft mode. It hides the cost group, money icon and cost label, and
	/// shows the button text and the count label.
	/// </summary>
	public void init(ItemUICreatInfo _itemCreatInfo)
	{
		itemCreatInfo = _itemCreatInfo;
		itemBuyPotion = null;
		labelName.text = _itemCreatInfo.itemName;
		labelType.text = _itemCreatInfo.description;
		objCost.SetActive(false);
		labelButtonText.gameObject.SetActive(true);
		spriteMoneyIcon.gameObject.SetActive(false);
		labelCost.gameObject.SetActive(false);
		labelItemCount.gameObject.SetActive(true);
		int itemCount = SYGameDataManager.Instance.getItemCount(_itemCreatInfo.itemId);
		
		SettingsUIInfo _info = new SettingsUIInfo((Dictionary<string , object>)SYGameInfoManager.Instance.getData ("settings"));
		// The count gets a color tag in front once the held count reaches the settings' item
		// value; for example, with item 99 and 99 held the text is colored, and with 98 held it is
		// not. The "###,##0" format prints 1234 as "1,234" and 0 as "0".
		labelItemCount.text = ( itemCount >= _info.item ? "[ff1919]" : string.Empty ) + Define.GetSYServerText(43207 , itemCount.ToString("###,##0"));
		spriteIcon.mainTexture = DefineIcon.GetItemIconName_x80(_itemCreatInfo.itemId);
		
		spriteLine.spriteName = DefineItem.GetSlotItemFrameName(_itemCreatInfo.rarity);
		spriteLine.MakePixelPerfect();
		spriteBg.spriteName = DefineItem.GetSlotItemBGName(_itemCreatInfo.rarity, true);
		spriteLine.MakePixelPerfect();
		Dictionary<string , object> info = SYGameDataManager.Instance.getUserInfo();
		int userGold = int.Parse(info["gold"].ToString());
		labelButtonText.text = Define.GetSYServerText(43222);
	}
	
	/// <summary>
	/// Switches the row to potion mode: the cost widgets are shown and the button text is hidden.
	/// </summary>
	public void init(ItemUIBuyPotion _itemCreatInfo , GameObject _obj)
	{
		obj = _obj;
		itemBuyPotion = _itemCreatInfo;
		itemCreatInfo = null;
		labelName.text = _itemCreatInfo.itemName;
		labelType.text = _itemCreatInfo.description;
		objCost.SetActive(true);
		int itemCount = SYGameDataManager.Instance.getItemCount(_itemCreatInfo.itemId);
		labelItemCount.text = Define.GetSYServerText(43207 , itemCount.ToString("###,##0"));
		spriteLine.spriteName = DefineItem.GetSlotItemFrameName(_itemCreatInfo.rarity);
		spriteLine.MakePixelPerfect();
		spriteBg.spriteName = DefineItem.GetSlotItemBGName(_itemCreatInfo.rarity, true);
		spriteLine.MakePixelPerfect();
		spriteIcon.mainTexture = DefineIcon.GetItemIconName_x80(_itemCreatInfo.itemId);
		Dictionary<string , object> info = SYGameDataManager.Instance.getUserInfo();
		labelButtonText.gameObject.SetActive(false);
		spriteMoneyIcon.gameObject.SetActive(true);
		labelCost.gameObject.SetActive(true);
		// A nonzero cash price wins over the point price, and OnOkClick picks the payment type the
		// same way. If both prices are zero, neither branch runs, so the money icon and cost label
		// keep whatever a previous init left in them.
		if(_itemCreatInfo.buyCashPrice != 0)
		{
			labelItemCount.text = Define.GetSYServerText(43207 , itemCount.ToString("###,##0"));
			spriteMoneyIcon.spriteName = "icon_D";
			spriteMoneyIcon.MakePixelPerfect();
			labelCost.text = _itemCreatInfo.buyCashPrice.ToString();
		}
		else if(_itemCreatInfo.buyPointPrice != 0)
		{
			labelItemCount.text = Define.GetSYServerText(43207 , itemCount.ToString("###,##0"));
			spriteMoneyIcon.spriteName = "icon_MS";
			spriteMoneyIcon.MakePixelPerfect();
			labelCost.text = _itemCreatInfo.buyPointPrice.ToString();
		}
	}

	void OnOkClick()
	{
		// Craft mode only forwards the info and target object to the exchange popup; all checks
		// for that path happen past this row.
		if(itemCreatInfo != null)
		{
			Dictionary<string , object> data = new Dictionary<string, object>();
			data.Add("ItemUICreatInfo" , itemCreatInfo);
			data.Add("GameObject" , obj);
			SYPopupManager.Instance.pushPopup( Popup_Index.Smithy_ExchangeCreat , data);
		}
		else if(itemBuyPotion != null)
		{
			Dictionary<string , object > userInfo = SYGameDataManager.Instance.getUserInfo();
			int cash = SYGameDataManager.Instance.getUserCash();
			int point = int.Parse(userInfo["gacha_point"].ToString());
			// Checks run in order: cash, then points, then stack space, and only the first failing
			// one shows a popup. A point-priced item with buyCashPrice 0 passes the cash check for
			// any cash balance of zero or more.
			if(itemBuyPotion.buyCashPrice > cash)
			{
				PopupCommon popup = PopupCommon.show();
				popup.setTitle(Define.GetSYServerText(43232));
				popup.setMessage(Define.GetSYServerText(43234));
				// Only the cash shortage popup gets a done callback, and responseShop leads to the
				// store; the other popups close with no follow-up.
				popup.addDoneButton(Define.GetSYServerText(43228) , responseShop);
			}
			else if(itemBuyPotion.buyPointPrice > point)
			{
				PopupCommon popup = PopupCommon.show();
				popup.setTitle(Define.GetSYServerText(43232));
				popup.setMessage(Define.GetSYServerText(43236));
				popup.addDoneButton(Define.GetSYServerText(43228) , null);
			}
			else
			{
				Dictionary<string , object > settingInfo = ((Dictionary<string , object >)SYGameInfoManager.Instance.getData("settings"));
				int MaxInventory = int.Parse(settingInfo["max_stack_item"].ToString()); 
				// The purchase must leave the count within max_stack_item: with a limit of 99,
				// holding 99 gives 99 < 100 and blocks the buy, while holding 98 lets it through.
				if(MaxInventory < SYGameDataManager.Instance.getItemCount(itemBuyPotion.itemId) + 1)
				{	
					PopupCommon popup = PopupCommon.show();
					popup.setTitle(Define.GetSYServerText(43232));
					popup.setMessage(Define.GetSYServerText(43224));
					popup.addDoneButton(Define.GetSYServerText(43228) , null);
				}
				else
				{
					// The request buys one unit; resultBuyPotion receives the reply through
					// WebEvent.
					WebObject web = new WebObject();
		
					web.WebEvent += resultBuyPotion;
					web.setParam ("command" , "item_shop_buy");
					web.setParam ("item_id" ,itemBuyPotion.itemId);
					web.setParam ("amount" ,"1");
					if(itemBuyPotion.buyCashPrice != 0)
						web.setParam ("payment" , "cash");
					else
						web.setParam ("payment" , "point");
					WebConnector.Instance.request (web);
				}
			}
		}
	}
	
	/// <summary>
	/// Closes every open popup before pushing the store layer, so the store opens with no popup
	/// still on top.
	/// </summary>
	void responseShop(PopupCommon popup)
	{
		SYPopupManager.Instance.closeAll();
		SYSceneManager.Instance.pushLayer(Layer_Index.Store);
	}
	
	
	public void resultBuyPotion(Dictionary<string , object> result)
	{
		// Only the OK state is handled; any other state changes nothing here and shows no popup.
		int resultState 	= int.Parse( (string)result[ "state" ] );
		if(resultState == (int)SYDefine.eRESULT.OK)
		{
			// A reply with "cash" must also carry "cash_gift". "gacha_point" is read only when
			// "cash" is absent.
			if(result.ContainsKey("cash"))
			{
				SYGameDataManager.Instance.setUserInfo("cash" , result["cash"].ToString());
				SYGameDataManager.Instance.setUserInfo("cash_gift" , result["cash_gift"].ToString());
			}
			else if(result.ContainsKey("gacha_point"))
			{
				SYGameDataManager.Instance.setUserInfo("gacha_point" , result["gacha_point"].ToString());
			}

			
			Dictionary<string, object>  results	= (Dictionary<string, object>)result["results"]; 
			ArrayList mailArray 	= SYDefine.convertObjectToArray( results["mail"] );  
			ArrayList updateArray 	= SYDefine.convertObjectToArray( results["update"] );
			ArrayList newArray 		= SYDefine.convertObjectToArray( results["new"] );
			
			// Existing items are updated before new ones are added. The count is then re-read from
			// the shared data, so the label shows what the server reported rather than the old
			// count plus one.
			SYGameDataManager.Instance.updateItems(updateArray);
			SYGameDataManager.Instance.addItems(newArray);

			PopupCommon popup = PopupCommon.show();
			popup.setTitle(Define.GetSYServerText(43231));
			popup.setMessage(Define.GetSYServerText(43227));
			popup.addDoneButton(Define.GetSYServerText(43228) , null);
			int itemCount = SYGameDataManager.Instance.getItemCount(itemBuyPotion.itemId);
			labelItemCount.text = Define.GetSYServerText(43207 , itemCount.ToString("###,##0"));
		}
			
	}

}
