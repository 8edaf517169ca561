/*
 * Orders lists of string-keyed dictionaries by integer fields. sortListWithKey does one in-place
 * pass per key. sortEquipment and sortItem copy a source list, attach sort keys from game info to
 * each entry, then chain several passes so that the last key called sets the main order.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SYClasses;
using SYGlobal;

public class SYSortUtility {

	/// <summary>
	/// Rair is handled by both sortEquipment and sortItem, while ItemType and Amount are handled
	/// only by sortItem and the other non-None values only by sortEquipment. None, and any value a
	/// method does not handle, leaves the copy in its starting order.
	/// </summary>
	public enum SortType
	{
		None = 0,
		GetItem = 1,
		WeaponType = 2,
		Rair = 3,
		Level = 4,
		Attack = 5,
		SkillLevel =  6,
		Attribute = 7,
		ItemType = 8,
		Amount = 9
	}

	public SYSortUtility()
	{
	}

	/// <summary>
	/// This is an exchange sort, which is not stable. Running several passes in a row still does
	/// not promise a clean tie-break. When either compared element at any point lacks SortKey, sorting
	/// stops and the list is left partly sorted. isHigh true means descending order.
	/// </summary>
	public static void sortListWithKey(ref ArrayList list,string SortKey,bool isHigh)
	{
		// An empty list returns at once. Otherwise each pair i<j is compared with both values
		// parsed as int, and the list is changed in place. Example, ascending on 3,1,2: swap to
		// 1,3,2, then to 1,2,3.
		if (list.Count == 0) return;

		for (int i = 0; i < list.Count; i++)
		{
			for (int j = i+1; j < list.Count; j++)
			{
				Dictionary<string,object> data1 = (Dictionary<string,object>) list[i];
				Dictionary<string,object> data2 = (Dictionary<string,object>) list[j];


				if (data1.ContainsKey(SortKey) == false || data2.ContainsKey(SortKey) == false) return;

				int value1 = int.Parse(data1[SortKey].ToString());
				int value2 = int.Parse(data2[SortKey].ToString());
				
				if ((isHigh && value1 < value2) || (!isHigh && value1 > value2))
				{
					//swap
					object temp = list[i];
					list[i] = list[j];
					list[j] = temp;
				}

			}		
		}
	}

	public static ArrayList sortEquipment(SYEquipmentInfo equip_info ,SortType sort_type, bool isHigh)
	{
		ArrayList orgEquipment = equip_info.getEquipmentList();
		// ArrayList.Clone is shallow: the original list keeps its order, but the keys added below
		// are written onto the same dictionaries the original list holds.
		ArrayList clonedEquipment = (ArrayList) orgEquipment.Clone();

		List<string> typelist = new List<string> { "1SWORD","2SWORD","DAGGER","SPEAR","AXE","BOW","STAFF",
								"SHIELD","ARMOR","HELMET","ACCESSORY" };

		foreach (Dictionary <string,object> equip_info_data in clonedEquipment)
		{

			string item_id = equip_info_data["item_id"].ToString();
			Dictionary <string, object> item_info = SYGameInfoManager.Instance.getInfoByEquipID("equipments_list", item_id);
			// This is the index in typelist, or -1 for a type not listed. "element" and "code"
			// must also parse as int for sortListWithKey.
			equip_info_data["equipment_type"] = typelist.IndexOf(item_info["type"].ToString());

			int iShowValue = (int)SYGameDataManager.Instance.getEquipmentItemValue(equip_info_data);
			equip_info_data["ad_value"] = iShowValue;
			equip_info_data["element"] = item_info["element"];
			equip_info_data["code"] = item_info["code"];
		
		}

		// Each case runs its tie-break keys first and the chosen key last with isHigh. "rarity",
		// "level" and "skill_level" are not added here, so they must already be on every entry;
		// otherwise that pass returns at its first comparison.
		switch (sort_type)
		{
		case SortType.GetItem:
			sortListWithKey(ref clonedEquipment, "idx", isHigh);
			break;
		case SortType.WeaponType:
			sortListWithKey(ref clonedEquipment, "idx", false);
			sortListWithKey(ref clonedEquipment, "level", true);
			sortListWithKey(ref clonedEquipment, "code", false);//排序
			sortListWithKey(ref clonedEquipment, "element", false);//排序
			sortListWithKey(ref clonedEquipment, "rarity", true);
			// The final pass is on equipment_type, so the order of typelist decides the main
			// order.
			sortListWithKey(ref clonedEquipment, "equipment_type", isHigh);
			break;
		case SortType.Rair:
			sortListWithKey(ref clonedEquipment, "idx", false);
			sortListWithKey(ref clonedEquipment, "level", true);

			sortListWithKey(ref clonedEquipment, "code", false);//排序
			sortListWithKey(ref clonedEquipment, "element", false);//排序
			sortListWithKey(ref clonedEquipment, "equipment_type", false);//排序

			sortListWithKey(ref clonedEquipment, "rarity", isHigh);
			break;		
		case SortType.Level:
			sortListWithKey(ref clonedEquipment, "idx", false);

			sortListWithKey(ref clonedEquipment, "code", false);//排序
			sortListWithKey(ref clonedEquipment, "element", false);//排序
			sortListWithKey(ref clonedEquipment, "rarity", true);
			sortListWithKey(ref clonedEquipment, "equipment_type", false);//排序

			sortListWithKey(ref clonedEquipment, "level", isHigh);
			break;
		case SortType.Attack:
			sortListWithKey(ref clonedEquipment, "idx", false);
			sortListWithKey(ref clonedEquipment, "level", true);

			sortListWithKey(ref clonedEquipment, "code", false);//排序
			sortListWithKey(ref clonedEquipment, "element", false);//排序
			sortListWithKey(ref clonedEquipment, "rarity", true);
			sortListWithKey(ref clonedEquipment, "equipment_type", false);//排序

			sortListWithKey(ref clonedEquipment, "ad_value", isHigh);
			break;

		case SortType.SkillLevel:
			sortListWithKey(ref clonedEquipment, "idx", false);
			sortListWithKey(ref clonedEquipment, "level", true);

			sortListWithKey(ref clonedEquipment, "code", false);//排序
			sortListWithKey(ref clonedEquipment, "element", false);//排序
			sortListWithKey(ref clonedEquipment, "rarity", true);
			sortListWithKey(ref clonedEquipment, "equipment_type", false);//排序
			
			sortListWithKey(ref clonedEquipment, "skill_level", isHigh);
		break;		

		case SortType.Attribute:
			sortListWithKey(ref clonedEquipment, "idx", false);
			sortListWithKey(ref clonedEquipment, "level", true);

			sortListWithKey(ref clonedEquipment, "code", false);//排序

			sortListWithKey(ref clonedEquipment, "rarity", true);
			sortListWithKey(ref clonedEquipment, "equipment_type", false);//排序

			sortListWithKey(ref clonedEquipment, "element", isHigh);
			break;
		}

		return clonedEquipment;
	}

	public static ArrayList sortItem(SortType sort_type, bool isHigh)
	{
		ArrayList orgItem = SYGameDataManager.Instance.getItemList();
		// This is a shallow copy again, so "item_type", "rarity" and "code" are written onto the
		// shared item dictionaries.
		ArrayList clonedItem = (ArrayList) orgItem.Clone();
		
		List<string> typelist = new List<string> { "ENCHANT_STUFF","EVOLVE_STUFF","P_SKILL_STUFF","AP_POTION","BP_POTION","HP_POTION","SP_POTION","UNPOISON_POTION","JOB_EXP_STUFF"};

		foreach (Dictionary <string,object> item_data in clonedItem)
		{
			
			string item_id = item_data["item_id"].ToString();
			Dictionary <string, object> item_info = SYGameInfoManager.Instance.getInfoByItemID("item_list", item_id);
			// Gives -1 for a type not in typelist.
			item_data["item_type"] = typelist.IndexOf(item_info["type"].ToString());
			item_data["rarity"] = item_info["rarity"];
			item_data["code"] = item_info["code"];
			
		}

		switch (sort_type)
		{
		case SortType.ItemType:
			sortListWithKey(ref clonedItem, "code", false);
			sortListWithKey(ref clonedItem, "rarity", false);
			sortListWithKey(ref clonedItem, "item_type", isHigh);
			break;

		case SortType.Rair:
			sortListWithKey(ref clonedItem, "code", false);

			sortListWithKey(ref clonedItem, "item_type", false);

			sortListWithKey(ref clonedItem, "rarity", isHigh);
			break;	
			
		// Relies on an "amount" key already being present on each item, since none is added above.
		case SortType.Amount:
			sortListWithKey(ref clonedItem, "code", false);

			sortListWithKey(ref clonedItem, "rarity", false);
			sortListWithKey(ref clonedItem, "item_type", false);

			sortListWithKey(ref clonedItem, "amount", isHigh);
			break;
		}
		
		return clonedItem;
	}
}
