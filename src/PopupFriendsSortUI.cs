/*
 * Builds a list of sort buttons from the "dicSort" entry, parsing each key as a sort type and each
 * value as a title text id. When a button is clicked, it sends OnSetSort with that sort type to
 * the "targetObject" given in init, then closes. The receiver is optional, so a target without
 * OnSetSort is ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupFriendsSortUI : SYLayer_Popup
{
	public ScrollUI scrollUI = null;
	GameObject targetObject = null;
	
	public override void init (Dictionary<string, object> _dic)
	{
		targetObject = (GameObject)_dic ["targetObject"];
		scrollUI.Clear ();

		Dictionary<string,object> dicSort = (Dictionary<string,object>)_dic ["dicSort"];
		foreach (var dic in dicSort) {
			
			GameObject item = SYResourceManager.loadAssetResourcesGameObject ("popup", "ItemSortButton");
			scrollUI.AddDragItem(item);
			int _type = int.Parse(dic.Key.ToString());
			int _titleKey = int.Parse(dic.Value.ToString());
			
			ItemSortButton itemObj = item.GetComponent<ItemSortButton>();
			itemObj.init (base.gameObject, _titleKey, _type);
		}

		base.init();
	}

	void OnSlortClick ( GameObject _obj )
	{
		ItemSortButton itemSortButton = _obj.GetComponent<ItemSortButton>();
		targetObject.SendMessage("OnSetSort", itemSortButton.GetGuildSortType() , SendMessageOptions.DontRequireReceiver);

		base.OnCancelClick ();
	}
}
