/*
 * Popup that lists MISSION-category items from SYSortUtility.sortItem in a scrolling grid, next to
 * a row of direct slots that show the currently mounted items, and mounts or unmounts the selected
 * item through server requests. init fills the shared lists and then binds the views to them. A
 * click on a grid slot or a direct slot sets selectIndex and consumeUIInfo and fills the detail
 * panel. The use button then sends a mount or unmount request, and the reply refreshes the mount
 * list and clears the selection. Closing the popup notifies objSend with OnReSetItem.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupAddMountItemUI : SYLayer_Popup
{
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
    /// reads entries 0 to 4 by number, so this list needs at least five entries and at least as
    /// many as consumeItemList.
    /// </summary>
    public List<InvenUI_ConsumeItem> consumeItemUIList = new List<InvenUI_ConsumeItem>();	// 추가창 아이템 리스트
    /// <summary>
    /// Candidate items after filtering, in sorted order. A grid slot's index and selectIndex both
    /// point into this list.
    /// </summary>
    private List<ItemUIInfo> consumeSlotList = new List<ItemUIInfo>();	// 아이템 리스트
    /// <summary>
    /// Grid slot views in row order, one for every slot of every loaded row. Slot i shows
    /// consumeSlotList[i], or nothing when i is past the end.
    /// </summary>
    private List<ItemItemSlot> itemList = new List<ItemItemSlot>();	// 밑에 아이템들 줄리스트
    /// <summary>
    /// Mounted item ids as strings, in the data manager's order with null entries skipped. Empty
    /// strings are kept and mean an empty direct slot.
    /// </summary>
    private List<string> consumeItemList = new List<string>();	// 사용중인 아이템
    /// <summary>
    /// Index into consumeSlotList and itemList of the selected item. It is -1 when nothing is
    /// selected, or when the selection is a direct slot whose own index is -1.
    /// </summary>
    private int selectIndex = -1;	// 선택된 아이템 다이렉트슬롯중에서 선택한
    /// <summary>
    /// Item shown in the detail panel. Unmount requests take their id from here.
    /// </summary>
    private ItemUIInfo consumeUIInfo; // 선택된 아이템 슬롯중에서 선택한
    private string itemId;	// 선택된 아이템 아이디

    public ScrollUI scrollUI;	// 스크롤 UI

    // 보내는 오브젝트
    public GameObject objSend;

    // 초기화
    public override void init(Dictionary<string, object> _dic)
    {
		base.init(_dic);
		
		// The cast throws if the dictionary has no objSend entry. OnCancelClick uses this object
		// without a null check.
		objSend = (GameObject)_dic["objSend"];

        scrollUI.Clear();
        for(int i = 0; i < consumeItemUIList.Count; ++i)
        {
            consumeItemUIList[i].init(gameObject, 0);
        }
        
        button.gameObject.SetActive(false);

        // The calls run in a fixed order: mounted ids, candidates, grid rows, then direct slots.
        // SetConsumeMountList reads consumeItemList, consumeSlotList and itemList, so it must come
        // last.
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
    /// Linear search that returns the first candidate index whose id compares equal to _id. It
    /// returns -1 when none does, for example when a mounted id was filtered out of the candidate
    /// list.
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
    /// Binds direct slot i to mounted id i. A found candidate is bound with its index and its grid
    /// slot is marked mounted; an unknown non-empty id is bound by id alone; an empty string clears
    /// the slot. Direct slots at positions past consumeItemList.Count are not touched.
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
            else if(consumeItemList[i].Length != 0)
            {
                consumeItemUIList[i].SetItem(consumeItemList[i],0);
            }
            else
            {
                consumeItemUIList[i].SetItem(0,null);
            }
        }
    }

    // 아이템 장착창 리스트 받기
    private void SetConsumeItemInfoList()
    {
        consumeSlotList.Clear();

        // This local itemList holds the sorted raw item dictionaries and hides the field of the
        // same name. The grid field is not changed here.
        ArrayList itemList = SYSortUtility.sortItem(SYSortUtility.SortType.Rair, false);
        foreach (object i in itemList)
        {
            ItemUIInfo info = new ItemUIInfo((Dictionary<string, object>)i);
            // Keeps only items whose type fails DefineItem.ItemStyffType and whose category is
            // exactly "MISSION" (case-sensitive Equals).
            if (DefineItem.ItemStyffType(info.type) == false && info.category.Equals("MISSION"))
                consumeSlotList.Add(info);
        }
    }

    private void SetConsumeItemList()
    {
        scrollUI.Clear();
        itemList.Clear();

        //리스트의 밑줄 갯수
        int listCount = consumeSlotList.Count / 5;
        // Rows hold five candidates, so the row count is rounded up. For example, 12 candidates
        // give 12 / 5 = 2, plus 1 for the remainder 2, so 3 rows; exactly 10 give 2 rows.
        listCount = (consumeSlotList.Count % 5) != 0 ? listCount + 1 : listCount;

        //스크롤에 리스트 추가
        for (int i = 0; i < listCount; ++i)
        {
            // Each row is a new prefab instance. It is added to the scroll and initialised with
            // this popup's GameObject.
            GameObject itemslotlistObj = SYResourceManager.loadAssetResourcesGameObject("ui_inven", "ItemItemSlotList");
            scrollUI.AddDragItem(itemslotlistObj);

            ItemItemSlotList itemslotlist = itemslotlistObj.GetComponent<ItemItemSlotList>();
            itemslotlist.init(gameObject);

            for (int j = 0; j < itemslotlist.itemList.Count; ++j)
            {
                // Appending slots row by row keeps each itemList index equal to a candidate index,
                // as long as each row exposes its slots in display order.
                itemList.Add(itemslotlist.itemList[j]);
            }
        }

        // 리스트에 아이템슬롯 정보 추가
        if (consumeSlotList.Count != 0)
        {
            for (int i = 0; i < itemList.Count; ++i)
            {
                // Slots past the last candidate receive null. With 12 candidates and five-slot
                // rows, slots 12 to 14 are given null.
                itemList[i].SetItemInfo(i, consumeSlotList.Count > i ? consumeSlotList[i] : null);
            }
        }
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
        // Clears the grid highlight of any earlier selection. The clicked direct slot is not
        // highlighted here.
        if (selectIndex >= 0)
        {
			itemList[selectIndex].SetSelect(false);
        }

        InvenUI_ConsumeItem comp = _obj.GetComponent<InvenUI_ConsumeItem>();
        // The direct slot's index becomes the selection. An index of 0 or more reuses that
        // candidate entry. At -1 the item stored on the slot is used instead, and OnItemUseClick
        // then unmounts it by id.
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
        // id OnItemClick uses for mounted grid slots.
        string button_text = Define.GetSYServerText(3819);
        labelButtonText.text = button_text;
    }

    void OnItemClick(GameObject _obj)
    {
        ItemItemSlot comp = _obj.GetComponent<ItemItemSlot>();

        // Clicking the slot that is already selected does nothing, so a second click does not
        // deselect it.
        if (selectIndex == comp.GetIndex())
            return;

        if (selectIndex >= 0)
        {
            itemList[selectIndex].SetSelect(false);
        }

        comp.SetSelect(true);
        selectIndex = comp.GetIndex();

        consumeUIInfo = consumeSlotList[selectIndex];
        SetItemInfo(consumeUIInfo);

        // Text id 3819 is used for a mounted slot and 3818 otherwise. This matches the unmount or
        // mount branch that OnItemUseClick will take.
        string button_text = Define.GetSYServerText( comp.GetMount() ? 3819 : 3818);
        labelButtonText.text = button_text;
    }

    // 장착, 해제 버튼 누를시
    private void OnItemUseClick()
    {
        // With a grid selection, the slot's mount flag chooses between mount and unmount. With
        // selectIndex -1 the selection came from a direct slot, so an unmount is requested.
        if (selectIndex > -1)
        {
            if (itemList[selectIndex].GetMount() == false)
            {
                // Counts direct slots with no bound item. A mount is requested only when at least
                // one is free, so with every slot filled the click does nothing.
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
    /// Only an OK state changes anything; any other state leaves the selection and slots as they
    /// were. int.Parse throws if state is not a numeric string.
    /// </summary>
    void resulItemUnmount(Dictionary<string, object> result)
    {
        int state = int.Parse((string)result["state"]);
        if (state == (int)SYDefine.eRESULT.OK)
        {
            ArrayList items = (ArrayList)result["results"];
            // The results array replaces the data manager's mount list, and consumeItemList is
            // rebuilt from it before the direct slots are bound again.
            SYGameDataManager.Instance.updateItemMountList(items);
            SetItemMountList();

            // The grid slot's flags are reset only when the unmount came from a grid selection.
            if (selectIndex > -1)
            {
				itemList[selectIndex].SetMount(false);
				itemList[selectIndex].SetSelect(false);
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
    /// On an OK reply, refreshes the mount list, then binds the selected candidate into the first
    /// free direct slot and appends its id to consumeItemList. selectIndex must still point at the
    /// candidate that was requested.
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
            // although the server list was still refreshed.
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

            // The selection and the detail panel are cleared whether or not a free slot was found.
            selectIndex = -1;
            consumeUIInfo = null;
            SetItemInfo(null);
        }
    }

    public override void OnCancelClick()
    {
        base.OnCancelClick();
        // DontRequireReceiver means no error is raised when objSend has no OnReSetItem handler.
        objSend.SendMessage("OnReSetItem", SendMessageOptions.DontRequireReceiver);
    }

}
