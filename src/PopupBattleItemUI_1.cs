/*
 * Battle popup that lists each mounted item in a data-driven scroll area. Each row is a dictionary
 * with the item id, rarity, owned count, name, used count and description, and the full list is
 * handed to ResetScrollInfo once. In a tutorial mission the list holds only the tutorial manager's
 * item, and the cancel action is ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupBattleItemUI_1 : SYLayer_Popup
{
    public GameObject objButton;

    public ScrollableAreaUIInfo scrollUI;


    /* ***********************************************************
     * public functions
     *************************************************************/
    public override void init()
    {
        // Passes the row prefab's bundle and name to the scroll area before any rows are supplied.
        // base.init runs only after the list is filled.
        scrollUI.init("popup", "ItemButtonItemlInfo");

        SetConsumeItemInfoList();

        base.init();
    }

    /* ***********************************************************
     * private functions
     *************************************************************/
    // 아이템 리스트 받기
    private void SetConsumeItemInfoList()
    {
        // The tutorial branch builds a single row with count 1 and used count 0, then returns
        // before the mount list is read.
        if (SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.TutorialMission)
        {
            string itemID = SYTutorialManager.Instance.getItemID();
            int itemCount1 = 1;
            Dictionary<string, object> iteminfo = SYGameInfoManager.Instance.getInfoByItemID("item_list", itemID);
            // int.Parse throws if the table's rarity value is not numeric.
            int rairty = int.Parse(iteminfo["rarity"].ToString());
            string nameString = iteminfo["name"].ToString();
            string descriptionString = iteminfo["description"].ToString();

            List<object> list1 = new List<object>();
            // The tutorial row and normal rows use the same six keys with the same value types:
            // string id, int rarity, int count, string name, int used count and string
            // description.
            Dictionary<string, object> dic = new Dictionary<string,object>();

            dic.Add("itemid", itemID);
            dic.Add("rarity", rairty);
            dic.Add("itemCount", itemCount1);
            dic.Add("name", nameString);
            dic.Add("UseItem", 0);
            dic.Add("description", descriptionString);

            list1.Add(dic);

            scrollUI.ResetScrollInfo(list1);

            return;
        }

        ArrayList list = SYGameDataManager.Instance.getItemMountList();

        Dictionary<string, int> itemListUse = SYGameLogicProcess.Instance.UseItemList;

        // Collects one dictionary per mounted item, in mount list order.
        List<object> mainList1 = new List<object>();

        foreach (object i in list)
        {
            if (i != null)
            {
                string itemId = i.ToString();
                // Null entries and empty ids are skipped, so empty mounted slots produce no row.
                if (itemId.Length != 0)
                {
                    int itemCount1 = SYGameDataManager.Instance.getItemCount(itemId);
                    Dictionary<string, object> iteminfo = SYGameInfoManager.Instance.getInfoByItemID("item_list", itemId);
                    int rairty = int.Parse(iteminfo["rarity"].ToString());
                    string nameString = iteminfo["name"].ToString();
                    string descriptionString = iteminfo["description"].ToString();

                    // Both branches build the same dictionary and differ only in UseItem: the
                    // UseItemList count when the id has an entry, otherwise 0.
                    if (itemListUse.ContainsKey(itemId))
                    {
                        Dictionary<string, object> dic = new Dictionary<string, object>();

                        dic.Add("itemid", itemId);
                        dic.Add("rarity", rairty);
                        dic.Add("itemCount", itemCount1);
                        dic.Add("name",nameString);
                        dic.Add("UseItem", itemListUse[itemId]);
                        dic.Add("description", descriptionString);

                        mainList1.Add(dic);
                    }
                    else
                    {
                        Dictionary<string, object> dic = new Dictionary<string,object>();

                        dic.Add("itemid", itemId);
                        dic.Add("rarity", rairty);
                        dic.Add("itemCount", itemCount1);
                        dic.Add("name", nameString);
                        dic.Add("UseItem", 0);
                        dic.Add("description", descriptionString);

                        mainList1.Add(dic);
                    }
                }
            }
        }

        // The whole list replaces the scroll area's data in a single call.
        scrollUI.ResetScrollInfo(mainList1);
    }

    /* ***********************************************************
     * event functions
     *************************************************************/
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
