/*
 * Battle popup that lists each mounted item with its owned count and its count in
 * SYGameLogicProcess.UseItemList, one prefab row per item. In a tutorial mission it shows only the
 * tutorial manager's item, hides objButton and ignores the cancel action.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupBattleItemUI : SYLayer_Popup 
{
	public GameObject objButton;

	public ScrollUI scrollUI;

	/// <summary>
	/// The scroll is cleared and filled before base.init runs.
	/// </summary>
	public override void init()
	{
		scrollUI.Clear();

		SetConsumeItemInfoList();

		base.init();
	}


	// 아이템 리스트 받기
	private void SetConsumeItemInfoList()
	{
		// The tutorial branch shows one row with count 1 and used count 0, then returns before the
		// mount list is read.
		if (SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.TutorialMission)
		{
			string itemID = SYTutorialManager.Instance.getItemID();
			int itemCount1 = 1;
			Dictionary<string, object> iteminfo = SYGameInfoManager.Instance.getInfoByItemID("item_list", itemID);
			// int.Parse throws if the table's rarity value is not numeric.
			int rairty = int.Parse(iteminfo["rarity"].ToString());
			string nameString = iteminfo["name"].ToString();
			string descriptionString = iteminfo["description"].ToString();

			GameObject itemInfo = SYResourceManager.loadAssetResourcesGameObject("popup", "ItemButtonItemlInfo");
			scrollUI.AddDragItem(itemInfo);

			ItemButtonItemInfo itemInfoUI = itemInfo.GetComponent<ItemButtonItemInfo>();
			itemInfoUI.init(itemID, itemCount1, 0, rairty, descriptionString, nameString);

			objButton.gameObject.SetActive(false);
			return;
		}

		ArrayList list = SYGameDataManager.Instance.getItemMountList();

		Dictionary<string, int> itemListUse = SYGameLogicProcess.Instance.UseItemList;

		// Null entries and empty ids are skipped, so empty mounted slots produce no row.
		foreach (object i in list)
		{
			if (i != null)
			{
				string itemId = i.ToString();
				if (itemId.Length != 0)
				{
					int itemCount1 = SYGameDataManager.Instance.getItemCount(itemId);
					Dictionary<string, object> iteminfo = SYGameInfoManager.Instance.getInfoByItemID("item_list", itemId);
					int rairty = int.Parse(iteminfo["rarity"].ToString());
					string nameString = iteminfo["name"].ToString();
					string descriptionString = iteminfo["description"].ToString();

					// 사용
					GameObject itemInfo = SYResourceManager.loadAssetResourcesGameObject("popup", "ItemButtonItemlInfo");
					scrollUI.AddDragItem(itemInfo);

					ItemButtonItemInfo itemInfoUI = itemInfo.GetComponent<ItemButtonItemInfo>();

					// Items with no UseItemList entry are shown with a used count of 0.
					if (itemListUse.ContainsKey(itemId))
					{
						itemInfoUI.init(itemId, itemCount1, itemListUse[itemId], rairty, descriptionString, nameString);
					}
					else
					{
						itemInfoUI.init(itemId, itemCount1, 0, rairty, descriptionString, nameString);
					}
					
				}
			}
		}
	}

	// 뒤로가기 누를시
	public override void OnCancelClick()
	{
		// In a tutorial mission the cancel action is ignored, so the popup stays open.
		if (SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.TutorialMission)
		{
			return;
		}
		base.OnCancelClick();	
	}
}
