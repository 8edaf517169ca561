/*
 * Fills one scroll row of item slots from an ArrayList, position by position, after connecting
 * each slot to the click receiver.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemSmithyItemList : ScrollUIItem
{
 	public List<ItemSmithyItem> itemList = new List<ItemSmithyItem>();
	GameObject clickRecvTarget;
	
	public override void SetScrollInfo( int _index, object _obj, GameObject _targetObj )
	{
        // init runs on every refresh, so a reused row picks up the current receiver.
        init(_targetObj);
        index = _index;
		ArrayList tempList = ( ArrayList )_obj;
		for( int i=0; i<itemList.Count; ++i )
		{
			// Slots past the end of the list are cleared; three entries in a five-slot row clear
			// slots 3 and 4.
			itemList[i].SetScrollInfo( 0, ( i < tempList.Count ? tempList[i] : null ) );
		}
	}
	
	public void init( GameObject _clickRecvTarget )
	{
		BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
		for( int i=0; i<itemList.Count; ++i )
		{
			itemList[i].init( _clickRecvTarget, parentScrollUI );
		}
	}
}
