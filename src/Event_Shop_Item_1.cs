/*
 * One scroll row of the event shop, holding up to five item slots. SetScrollInfo passes a list of
 * item dictionaries to init, which creates the five slot objects on first use and then shows one
 * slot per entry, hiding any slots left over.
 */
using UnityEngine;
using System.Collections.Generic;

public class Event_Shop_Item_1 : ScrollUIItem
{
	private SYLayer m_Layer;
	public SYLayer Layer
	{
		get
		{
			// The component is fetched on first access and cached after that.
			if( m_Layer == null )
			{
				m_Layer = GetComponent<SYLayer>();
			}
			return m_Layer;
		}
	}

	public int m_StartPointX = -374;
	public int m_ItemWidth = 187;

	private List<Event_Shop_Item_Slot_1> m_listItemSlot = new List<Event_Shop_Item_Slot_1>();

	private List<object> m_shopData;
	
	public override void SetScrollInfo(int _index, object _obj, GameObject _targetObj)
	{
		index = _index;
		init( (List<object>)_obj, _targetObj);
	}

	public override void SetScrollInfo(int _index, object _obj)
	{
		index = _index;
		init( (List<object>)_obj, null);
	}

	public void init(List<object> shopData, GameObject _targetObj)
	{
		m_shopData = shopData;

		// Slots are created only on the first init, and later calls reuse them when the row is
		// rebound to new data.
		if( m_listItemSlot.Count == 0 )
		{
			for( int i=0; i<5; ++i )
			{
				GameObject itemCellRes = SYResourceManager.loadAssetGameObject("ui_event", "Event_Shop_Item_Slot_1");
				GameObject itemCellObject =  Layer.addChild( itemCellRes );
				Event_Shop_Item_Slot_1 itemCell = itemCellObject.GetComponent<Event_Shop_Item_Slot_1>();
				
				m_listItemSlot.Add( itemCell );
				
				// With the default values, the slot x positions are -374, -187, 0, 187 and 374.
				itemCell.transform.localPosition = new Vector3( m_StartPointX + (m_ItemWidth * i), 0, 0);
			}
		}

		for(int i=0; i<m_listItemSlot.Count; ++i)
		{
			Event_Shop_Item_Slot_1 itemSlot = m_listItemSlot[i];

			// A row with fewer than five entries hides the extra slots; for example, 2 entries
			// leave slots 2 to 4 hidden.
			if( m_shopData.Count <= i )
			{
				itemSlot.gameObject.SetActive( false );
				continue;
			}

			itemSlot.gameObject.SetActive( true );

			Dictionary<string,object> data = (Dictionary<string,object>)m_shopData[i];
			itemSlot.init(data);
		}
	}
}
