/*
 * Popup that lists MISSION-category items from SYSortUtility.sortItem in a data-driven scroll
 * area, next to a row of direct slots for mounted items, and mounts or unmounts the selected item
 * through server requests. Either init overload stores or clears objSend and then runs initCommon.
 * initCommon loads the mounted ids, filters the candidates, groups them into ItemUIInfoSlot
 * records in rows of slotWidth, hands the rows to the scroll area, and binds the direct slots.
 * Whenever a record's selected or mounted flag changes, the row holding it is rebuilt from
 * itemList and passed to UpdateInfoList. Clicks set selectIndex and consumeUIInfo, and the server
 * replies refresh the mount list and clear the selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupAddMountItemUI_1 : SYLayer_Popup
{
    /// <summary>
    /// Slots per scroll row. A candidate's row is its index / slotWidth; for example, index 7 is in
    /// row 1, which spans indices 5 to 9.
    /// </summary>
    private const int slotWidth = 5;	// 아이템 슬롯 리스트에 출력될 개수
    
    public UILabel labelName;	// 아이템 이름
    public UILabel labelKind;	// 아이템 종류
    public UILabel labelItemCount;	// 아이템 개수
    public UITexture spriteIcon;	// 아이템 아이콘
    public UISprite spriteLine;	// 아이템 등급 테두리
    public UISprite spriteBg;	// 아이템 등급 배경
    public UILabel labelAddEeefct;	// 아이템 설명

    public UIScaleButton button; // 아이템 사용 버튼
    public UILabel labelButtonText;	// 사용, 마운트 해제

    /// <summary>
    /// Direct-slot views. SetConsumeMountList fills entry i from mounted id i, and resulItemMount
    /// reads entries 0 to 4, so this list needs at least five entries and at least as many as
    /// consumeItemList.
    /// </summary>
    public List<InvenUI_ConsumeItem> consumeItemUIList = new List<InvenUI_ConsumeItem>();	// 추가창 아이템 리스트
    private List<ItemUIInfo> consumeSlotList = new List<ItemUIInfo>();	// 아이템 리스트
    /// <summary>
    /// One slot record per candidate, at the same index as in consumeSlotList. These records carry
    /// the selected and mounted flags that the rows are built from.
    /// </summary>
    private List<ItemUIInfoSlot> itemList = new List<ItemUIInfoSlot>();
    private List<string> consumeItemList = new List<string>();	// 사용중인 아이템
    /// <summary>
    /// Index into consumeSlotList and itemList of the selected item. It is -1 when nothing is
    /// selected, or when a clicked direct slot reports index -1.
    /// </summary>
    private int selectIndex = -1;	// 선택된 아이템 다이렉트슬롯중에서 선택한
    private ItemUIInfo consumeUIInfo; // 선택된 아이템 슬롯중에서 선택한
    private string itemId;	// 선택된 아이템 아이디

    public ScrollableAreaUIInfo scrollUI;	// 스크롤 UI

    // 보내는 오브젝트
    public GameObject objSend;

    // 초기화
    public override void init(Dictionary<string, object> _dic)
    {
        base.init(_dic);

        // The cast throws if the dictionary has no objSend entry.
        objSend = (GameObject)_dic["objSend"];

        initCommon();
    }

    
    /// <summary>
    /// Used when no sender is given. objSend is set to null, and OnCancelClick then skips the
    /// notification.
    /// </summary>
    public override void init()
    {
        base.init();

        // 보내는 오브젝트
        objSend = null;

        initCommon();
    }

    /// <summary>
    /// Runs the setup in order of dependency. SetConsumeMountList must come last because it reads
    /// consumeItemList, consumeSlotList and itemList, which the earlier calls fill.
    /// </summary>
    private void initCommon()
    {
        // Passes the row prefab's bundle and name to the scroll area before any rows are supplied.
        scrollUI.init("ui_inven", "ItemItemSlotList");
        for (int i = 0; i < consumeItemUIList.Count; ++i)
        {
            consumeItemUIList[i].init(gameObject, 0);
        }

        button.gameObject.SetActive(false);

        SetItemInfo(null);
        SetItemMountList();
        SetConsumeItemInfoList();
        SetConsumeItemList();
        SetConsumeMountList();
    }

    /// <summary>
    /// Rebuilds consumeItemList from the data manager's mount list, converting each non-null entry
    /// with ToString. It runs again after every successful mount or unmount reply.
    /// </summary>
    private void SetItemMountList()
    {
        consumeItemList.Clear();

        ArrayList itemMountList = SYGameDataManager.Instance.getItemMountList();
        foreach (object i in itemMountList)
        {
            if (i != null)
            {
                consumeItemList.Add(i.ToString());
            }
        }
    }

    /// <summary>
    /// Linear search that returns the first candidate index whose id compares equal to _id, or -1
    /// when none does.
    /// </summary>
    private int CheckConsumeItemList(string _id)
    {
        for (int i = 0; i < consumeSlotList.Count; ++i)
        {
            if (consumeSlotList[i].itmeId.CompareTo(_id) == 0)
                return i;
        }

        return -1;
    }

    /// <summary>
    /// Binds direct slot i to mounted id i. A found candidate is bound with its index and its
    /// record is marked mounted; an unknown non-empty id is bound by id alone; an empty string
    /// clears the slot. Slots at positions past consumeItemList.Count are not touched.
    /// </summary>
    private void SetConsumeMountList()
    {
        for (int i = 0; i < consumeItemList.Count; ++i)
        {
            int index = CheckConsumeItemList(consumeItemList[i]);

            if (index >= 0)
            {
                consumeItemUIList[i].SetItem(index, consumeSlotList[index]);
                itemList[index].SetMount(true);
            }
            else if (consumeItemList[i].Length != 0)
            {
                consumeItemUIList[i].SetItem(consumeItemList[i], 0);
            }
            else
            {
                consumeItemUIList[i].SetItem(0, null);
            }
        }
    }

    // 아이템 장착창 리스트 받기
    private void SetConsumeItemInfoList()
    {
        consumeSlotList.Clear();

        // This local itemList holds the sorted raw item dictionaries and hides the record list
        // field, which is not changed here.
        ArrayList itemList = SYSortUtility.sortItem(SYSortUtility.SortType.Rair, false);
        foreach (object i in itemList)
        {
            ItemUIInfo info = new ItemUIInfo((Dictionary<string, object>)i);
            // Keeps only items whose type fails DefineItem.ItemStyffType and whose category is
            // exactly "MISSION".
            if (DefineItem.ItemStyffType(info.type) == false && info.category.Equals("MISSION"))
                consumeSlotList.Add(info);
        }
    }

    private void SetConsumeItemList()
    {
        itemList.Clear();
        //리스트의 밑줄 갯수
        int listCount = consumeSlotList.Count / slotWidth;
        // Rounds the row count up. For example, 12 candidates give 12 / 5 = 2, plus 1 for the
        // remainder 2, so 3 rows.
        listCount = (consumeSlotList.Count % slotWidth) != 0 ? listCount + 1 : listCount;

        // Outer list with one ArrayList of slot records per row. It becomes the scroll area's full
        // data.
        List<object> list = new List<object>();

        //스크롤에 리스트 추가
        for (int i = 0; i < listCount; ++i)
        {
            ArrayList subList = new System.Collections.ArrayList();

            for (int j = 0; j < slotWidth; ++j)
            {
                // Flat index of column j in row i. Indices past the last candidate are skipped, so
                // the last row can be short: 12 candidates give rows of 5, 5 and 2 with no empty
                // records.
                int index = i * slotWidth + j;
                if (consumeSlotList.Count > index)
                {
                    itemList.Add(new ItemUIInfoSlot(index, consumeSlotList[index]));
                    // The row gets the record that was just appended, so itemList index and
                    // candidate index stay equal.
                    subList.Add(itemList[itemList.Count - 1]);
                }
            }

            list.Add(subList);
        }

        // Replaces the scroll area's whole row list and passes this popup's GameObject along with
        // it.
        scrollUI.ResetScrollInfo(list, gameObject);
    }

    // 아이템 설명창 같은 아이디 찾기
    private ItemUIInfo GetConsumeItem(string _id)
    {
        // Returns the first candidate whose id equals _id, or null when none matches.
        for (int i = 0; i < consumeSlotList.Count; ++i)
        {
            if (consumeSlotList[i].itmeId.Equals(_id))
            {
                return consumeSlotList[i];
            }
        }

        return null;
    }

    /**
     * @brief		아이템 정보 받기
     **/
    public void SetItemInfo(ItemUIInfo _itemInfo)
    {
        // A non-null item shows every detail widget and fills it from that item. Null hides them
        // all and clears itemId.
        if (_itemInfo != null)
        {
            itemId = _itemInfo.itmeId;
            labelName.gameObject.SetActive(true);
            labelKind.gameObject.SetActive(true);
            labelItemCount.gameObject.SetActive(true);
            spriteIcon.gameObject.SetActive(true);
            spriteBg.gameObject.SetActive(true);
            spriteLine.gameObject.SetActive(true);
            labelAddEeefct.gameObject.SetActive(true);

            labelName.text = _itemInfo.itmeNmae;
            labelKind.text = DefineItem.GetItemTypeText(_itemInfo.type);
            labelItemCount.text = _itemInfo.amount.ToString();
            spriteIcon.mainTexture = DefineIcon.GetItemIconName_x80(_itemInfo.itmeId);
            spriteBg.spriteName = DefineItem.GetSlotItemBGName(_itemInfo.rarity, true);
            spriteBg.MakePixelPerfect();
            labelAddEeefct.text = _itemInfo.description;
            spriteLine.spriteName = DefineItem.GetSlotItemFrameName(_itemInfo.rarity);
            spriteLine.MakePixelPerfect();

            // The button is shown only when labelButtonText is assigned, while the null branch
            // checks button itself.
            if (labelButtonText != null)
            {
                button.gameObject.SetActive(true);
            }
        }
        else
        {
            itemId = null;
            labelName.gameObject.SetActive(false);
            labelKind.gameObject.SetActive(false);
            labelItemCount.gameObject.SetActive(false);
            spriteIcon.gameObject.SetActive(false);
            labelAddEeefct.gameObject.SetActive(false);
            spriteBg.gameObject.SetActive(false);
            spriteLine.gameObject.SetActive(false);

            if (button != null)
            {
                button.gameObject.SetActive(false);
            }
        }
    }

    /**
     * @brief		장착가능한 아이템 아이콘 클릭시
     * @n			아이템 설명창 띄우기
     **/
    void OnConsumeItemClick(GameObject _obj)
    {
        // Clears the record flag of any earlier grid selection. Its row is not passed to
        // UpdateInfoList here.
        if (selectIndex >= 0)
        {
            itemList[selectIndex].SetSelect(false);
        }

        InvenUI_ConsumeItem comp = _obj.GetComponent<InvenUI_ConsumeItem>();
        // The direct slot's index becomes the selection. At -1 the item stored on the slot fills
        // the panel, and OnItemUseClick then unmounts it by id.
        selectIndex = comp.getIndex;

        if (selectIndex > -1)
        {
            consumeUIInfo = consumeSlotList[selectIndex];
            SetItemInfo(consumeUIInfo);
        }
        else
        {
            consumeUIInfo = comp.getItemUIInfo;
            SetItemInfo(consumeUIInfo);
        }

        // Direct slots are bound only from mounted ids, so the button gets text id 3819, the same
        // id OnItemClick uses for mounted records.
        string button_text = Define.GetSYServerText(3819);
        labelButtonText.text = button_text;
    }

    void OnItemClick(GameObject _obj)
    {
        // The clicked row object carries an ItemItemSlot component. Its GetIndex is compared with
        // the selection and then stored as the new one.
        ItemItemSlot comp = _obj.GetComponent<ItemItemSlot>();

        // Clicking the slot that is already selected does nothing, so a second click does not
        // deselect it.
        if (selectIndex == comp.GetIndex())
            return;

        // 스크롤내에 아이템 테이블에 갱신되어 있는 정보
        // 자신을 제외시킨다.
        {
            // Clears the earlier selection's record and rebuilds its row. The row covers indices
            // listIndex * slotWidth up to slotWidth - 1 further, capped at itemList.Count. For
            // example, selectIndex 11 with 12 records sends row 2 with records 10 and 11.
            if (selectIndex >= 0)
            {
                itemList[selectIndex].SetSelect(false);

                int listIndex = selectIndex / slotWidth;
                ArrayList subList = new System.Collections.ArrayList();

                for (int j = 0; j < slotWidth; ++j)
                {
                    int index = listIndex * slotWidth + j;
                    if (itemList.Count > index)
                    {
                        subList.Add(itemList[index]);
                    }
                }

                scrollUI.UpdateInfoList(listIndex, subList);
            }
        }
     
        // 새로운 인덱스로 갱신한다.
        selectIndex = comp.GetIndex();
        // If the old and new selections are in the same row, that row is sent twice. The second
        // copy is built after the new flag is set.
        itemList[selectIndex].SetSelect(true);

        int listIndex1 = selectIndex / slotWidth;
        ArrayList subList1 = new System.Collections.ArrayList();
        for (int j = 0; j < slotWidth; ++j)
        {
            int index = listIndex1 * slotWidth + j;
            if (itemList.Count > index)
            {
                subList1.Add(itemList[index]);
            }
        }

        scrollUI.UpdateInfoList(listIndex1, subList1);

        consumeUIInfo = consumeSlotList[selectIndex];
        SetItemInfo(consumeUIInfo);

        // Text id 3819 is used for a mounted record and 3818 otherwise, matching the branch
        // OnItemUseClick will take.
        string button_text = Define.GetSYServerText(itemList[selectIndex].mount ? 3819 : 3818);
        labelButtonText.text = button_text;
    }

    // 장착, 해제 버튼 누를시
    private void OnItemUseClick()
    {
        // With a grid selection, the record's mount flag chooses between mount and unmount. With
        // selectIndex -1 the direct slot's item is unmounted.
        if (selectIndex > -1)
        {
            if (itemList[selectIndex].mount == false)
            {
                // Counts direct slots with no bound item. A mount is requested only when at least
                // one is free.
                int mountItemCount = 0;
                for (int i = 0; i < consumeItemUIList.Count; ++i)
                {
                    if (consumeItemUIList[i].getItemUIInfo == null)
                    {
                        mountItemCount++;
                    }
                }

                if (mountItemCount > 0)
                {
                    RequestItemMount(consumeSlotList[selectIndex].itmeId);
                }
            }
            else
            {
                RequestItemUnmount(consumeUIInfo.itmeId);
            }
        }
        else
        {
            RequestItemUnmount(consumeUIInfo.itmeId);
        }

    }

    /// <summary>
    /// Sends an item_unmount command for _id; resulItemUnmount receives the reply.
    /// </summary>
    private void RequestItemUnmount(string _id)
    {
        WebObject wo = new WebObject();
        wo.WebEvent += new WebObject.WebDelegate(resulItemUnmount);
        wo.setParam("command", "item_unmount");
        wo.setParam("item_id", _id);
        WebConnector.Instance.request(wo);
    }

    /// <summary>
    /// Only an OK state changes anything. int.Parse throws if state is not a numeric string.
    /// </summary>
    void resulItemUnmount(Dictionary<string, object> result)
    {
        int state = int.Parse((string)result["state"]);
        if (state == (int)SYDefine.eRESULT.OK)
        {
            ArrayList items = (ArrayList)result["results"];
            SYGameDataManager.Instance.updateItemMountList(items);
            SetItemMountList();

            // The record's flags are reset and its row is sent again only when the unmount came
            // from a grid selection.
            if (selectIndex > -1)
            {
                itemList[selectIndex].SetMount(false);
                itemList[selectIndex].SetSelect(false);

                int index = selectIndex / slotWidth;
                ArrayList subList = new System.Collections.ArrayList();

                for (int j = 0; j < slotWidth; ++j)
                {
                    int index1 = index * slotWidth + j;
                    if (itemList.Count > index1)
                    {
                        subList.Add(itemList[index1]);
                    }
                }

                scrollUI.UpdateInfoList(index, subList);
            }

            selectIndex = -1;
            consumeUIInfo = null;
            SetItemInfo(null);
            // Binds the direct slots again from the refreshed list. Slots at positions past the
            // list's new length keep what they showed before.
            SetConsumeMountList();
        }
    }

    /// <summary>
    /// Sends an item_mount command for _id; resulItemMount receives the reply.
    /// </summary>
    private void RequestItemMount(string _id)
    {
        WebObject wo = new WebObject();
        wo.WebEvent += new WebObject.WebDelegate(resulItemMount);
        wo.setParam("command", "item_mount");
        wo.setParam("item_id", _id);
        WebConnector.Instance.request(wo);
    }

    /// <summary>
    /// On an OK reply, refreshes the mount list, binds the selected candidate into the first free
    /// direct slot, and appends its id to consumeItemList. selectIndex must still point at the
    /// requested candidate.
    /// </summary>
    public void resulItemMount(Dictionary<string, object> result)
    {
        int state = int.Parse((string)result["state"]);
        if (state == (int)SYDefine.eRESULT.OK)
        {
            ArrayList items = (ArrayList)result["results"];
            SYGameDataManager.Instance.updateItemMountList(items);
            SetItemMountList();

            // Slots are tried in order from 0 to 4. If none of the five is free, nothing is bound,
            // but the steps below still run.
            if (consumeItemUIList[0].getItemUIInfo == null)
            {
                consumeItemUIList[0].SetItem(selectIndex, consumeSlotList[selectIndex]);
                consumeItemList.Add(consumeSlotList[selectIndex].itmeId);
                itemList[selectIndex].SetMount(true);
            }
            else if (consumeItemUIList[1].getItemUIInfo == null)
            {
                consumeItemUIList[1].SetItem(selectIndex, consumeSlotList[selectIndex]);
                consumeItemList.Add(consumeSlotList[selectIndex].itmeId);
                itemList[selectIndex].SetMount(true);
            }
            else if (consumeItemUIList[2].getItemUIInfo == null)
            {
                consumeItemUIList[2].SetItem(selectIndex, consumeSlotList[selectIndex]);
                consumeItemList.Add(consumeSlotList[selectIndex].itmeId);
                itemList[selectIndex].SetMount(true);
            }
            else if (consumeItemUIList[3].getItemUIInfo == null)
            {
                consumeItemUIList[3].SetItem(selectIndex, consumeSlotList[selectIndex]);
                consumeItemList.Add(consumeSlotList[selectIndex].itmeId);
                itemList[selectIndex].SetMount(true);
            }
            else if (consumeItemUIList[4].getItemUIInfo == null)
            {
                consumeItemUIList[4].SetItem(selectIndex, consumeSlotList[selectIndex]);
                consumeItemList.Add(consumeSlotList[selectIndex].itmeId);
                itemList[selectIndex].SetMount(true);
            }

            // The record is deselected and its row is rebuilt and sent, so the scroll area
            // receives both the mount flag and the selection change.
            itemList[selectIndex].SetSelect(false);

            int index1 = selectIndex / slotWidth;
            ArrayList subList = new System.Collections.ArrayList();

            for (int j = 0; j < slotWidth; ++j)
            {
                int index = index1 * slotWidth + j;
                if (itemList.Count > index)
                {
                    subList.Add(itemList[index]);
                }
            }

            scrollUI.UpdateInfoList(index1, subList);

            // The selection and the detail panel are cleared after every OK reply.
            selectIndex = -1;
            consumeUIInfo = null;
            SetItemInfo(null);
        }
    }


    public override void OnCancelClick()
    {
        base.OnCancelClick();
        // objSend is null after the parameterless init. DontRequireReceiver means no error is
        // raised when it has no OnReSetItem handler.
        if (objSend != null)
        {
            objSend.SendMessage("OnReSetItem", SendMessageOptions.DontRequireReceiver);
        }
    }
}
