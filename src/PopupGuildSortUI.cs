/*
 * Lists one sort button per "dicSort" entry, with the key as label and the value parsed as the
 * sort type; a button click sends that type to targetObject's OnSetSort and closes the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupGuildSortUI : SYLayer_Popup
{	
	public ScrollUI scrollUI;

	GameObject targetObject; 
	
	public override void init(Dictionary<string, object> _dic)
	{			
		targetObject = (GameObject)_dic["targetObject"];
		// Cleared first so a repeated init does not stack buttons from the previous call.
		scrollUI.Clear();

		Dictionary<string,object> dicSort = (Dictionary<string,object>)_dic["dicSort"];
		foreach (KeyValuePair<string, object> sortData in dicSort){	

			// makeSort	
			GameObject obj = SYResourceManager.loadAssetResourcesGameObject("popup", "ItemSortButton");
			scrollUI.AddDragItem( obj );			

			// int.Parse throws on a value that is not an integer string.
			int sortType = int.Parse(sortData.Value.ToString());
			
			ItemSortButton itemSort = obj.GetComponent<ItemSortButton>();
			itemSort.init(this.gameObject,sortData.Key,sortType);
		}

		base.init();
	}


	// 소팅 버튼 클릭
	void OnSlortClick(GameObject _obj)
	{
		ItemSortButton itemSort = _obj.GetComponent<ItemSortButton>();
		
		targetObject.SendMessage("OnSetSort", itemSort.GetGuildSortType(), SendMessageOptions.DontRequireReceiver);

		OnCancelClick();
	}
}
