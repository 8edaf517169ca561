/*
 * One reward row in the event mission detail list. It names the reward by its type and shows its
 * point threshold, marking the reward reached when the player's points are at or above that
 * threshold.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemEventMissionReward : ScrollUIItem {
	
	public UILabel labelRewardItem;
	public UILabel labelRewardPoint;
	public UISprite spritePtBoxLine; //pt_box_bar
	
	public UISprite spriteMark;
	
	/**
	 * type = GOLD / POINT / CASH / WEAPON / ITEM      
	 */
	public void init( Dictionary<string, object> _infoDic, int _reward_point )
	{
		string type = _infoDic["reward_type"].ToString();

		switch( type )
		{
		case "GOLD":
			int gold = int.Parse( _infoDic["reward_value"].ToString() );
			// "###,##0" groups thousands and always prints at least one digit, so 12345 becomes
			// "12,345" and 0 becomes "0".
			labelRewardItem.text = Define.GetSYServerText( 55408 ) + "(x" + gold.ToString( "###,##0" ) + ")";
			break;
		case "POINT":		
			int point = int.Parse( _infoDic["reward_value"].ToString() );
			labelRewardItem.text = Define.GetSYServerText( 55409 ) + "(x" + point.ToString( "###,##0" ) + ")";
			break;
		case "CASH":
			int cash = int.Parse( _infoDic["reward_value"].ToString() );
			labelRewardItem.text = Define.GetSYServerText( 55407 ) + "(x" + cash.ToString( "###,##0" ) + ")";
			break;
		case "WEAPON":
			string weaponID = _infoDic["reward_id"].ToString();
			Dictionary<string, object> equip = SYGameInfoManager.Instance.getInfoByEquipID( "equipments_list", weaponID );
			// Weapons show only their name, with no count.
			labelRewardItem.text = equip["name"].ToString();
			break;
		case "ITEM":
			string itemId = _infoDic["reward_id"].ToString();
			int item_value = int.Parse( _infoDic["reward_value"].ToString() );
			Dictionary<string, object> item = SYGameInfoManager.Instance.getInfoByItemID( "item_list", itemId );
			labelRewardItem.text = item["name"].ToString() + "(x" + item_value.ToString( "###,##0" ) + ")";
			break;
		}
		
		// A type not matched above leaves labelRewardItem unchanged, but the threshold is still
		// shown.
		int rewardPoint = int.Parse( _infoDic["point_value"].ToString() );
		labelRewardPoint.text = rewardPoint.ToString( "###,##0" ) + "pt";
		
		// A threshold of 100 with 150 points shows the mark and the bar sprite. A threshold of 200
		// hides the mark and uses the line sprite.
		if( rewardPoint <= _reward_point )
		{
			spriteMark.gameObject.SetActive( true );
			spritePtBoxLine.spriteName = "pt_box_bar";
		} else
		{
			spriteMark.gameObject.SetActive( false );
			spritePtBoxLine.spriteName = "pt_box_line";
		}
	}
}
