/*
 * Sort menu popup: init builds one ItemSortButton per entry of dicSort, a click on a button
 * arrives here as OnSlortClick, and the chosen sort type, direction and text number go to the
 * target as OnSetSort before the popup closes.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupSortUI : SYLayer_Popup 
{
	public ScrollUI scrollUI;
	private GameObject targetObject;
	
	public override void init ( Dictionary<string,object> _dic )
	{
		targetObject = (GameObject)_dic["targetObject"];
		scrollUI.Clear();
		
		// Keys must be number strings, and values must be boxed ints that convert to SortType.
		Dictionary<string,object> dicSort = (Dictionary<string,object>)_dic["dicSort"];
		
		SYSortUtility.SortType sortTypeTemp = SYSortUtility.SortType.None;
		foreach( KeyValuePair<string,object> dic in dicSort)
		{
			GameObject sortObject = SYResourceManager.loadAssetResourcesGameObject("popup","ItemSortButton");
			scrollUI.AddDragItem(sortObject);

			int textNum = int.Parse(dic.Key.ToString());
			SYSortUtility.SortType sortType = (SYSortUtility.SortType)((int)dic.Value);
			ItemSortButton itemSortButton = sortObject.GetComponent<ItemSortButton>();
			// In iteration order, the first of a run of equal sort types gets isHigh true and the
			// rest get false: types A, A, B give true, false, true, and a None entry first gives
			// false.
			if(sortTypeTemp == sortType)
			{
				itemSortButton.init(this.gameObject,textNum,sortType,false);
				sortTypeTemp = sortType;
			}
			else
			{
				itemSortButton.init(this.gameObject,textNum,sortType,true);
				sortTypeTemp = sortType;
			}
		}
		
		base.init();
	}
	
	void OnSlortClick(GameObject _obj)
	{
        ItemSortButton _sortButtton = _obj.GetComponent<ItemSortButton>();

		Dictionary<string,object> dicData = new Dictionary<string, object>();
		dicData.Add("SortType",_sortButtton.GetSortType());
		dicData.Add("isHigh",_sortButtton.GetisHigh());
		dicData.Add("TextNum",_sortButtton.GetTextNum());
		targetObject.SendMessage("OnSetSort",dicData,SendMessageOptions.DontRequireReceiver);
        OnCancelClick();
	}
}
