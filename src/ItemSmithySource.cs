/*
 * Holds one smithing source, either an equipment piece or an item, but not both, with an index of
 * -1 marking an empty side. Setting either side clears the other, GetExp turns the held source
 * into experience, and clicks ask the receiver to remove it. init must run first so
 * clickRecvTarget is set.
 */
using UnityEngine;

public class ItemSmithySource : MonoBehaviour
{
	EquipUIInfo equipInfo;
	int equipIndex;
	public EquipSlotUIInfo equipSlot;

	ItemUIInfo itemInfo;
	int		   itemIndex;
	public ItemSlotUIInfo itemSlot;

	GameObject clickRecvTarget;
	
	public GameObject spriteframebase;
	
	public int getEquipIndex{ get{ return equipIndex; } }
	public int getItemIndex{ get{ return itemIndex; } }

	public int setItemIndex{ set{ itemIndex = value; } }
	public int setEquipIndex{ set{ equipIndex = value; } }
	
	public EquipUIInfo getEquipInfo{ get{ return equipInfo; } }
	public ItemUIInfo getItemInfo{ get{ return itemInfo; } }
	
	public void init( GameObject _clickRecvTarget )
	{
		clickRecvTarget = _clickRecvTarget;
		
		equipIndex = -1;
		SetEquipInfo( -1, null );
		itemIndex = -1;
		SetItemInfo( -1, null );
	}
	
	public void SetEquipInfo( int _index, EquipUIInfo _equipInfo )
	{
		// These mutual calls stop after one step because the cleared side is set with null, which
		// skips the reset branch.
		equipIndex = ( _equipInfo != null ? _index : -1 );
		equipSlot.SetEquipItem( _equipInfo, true );
		equipInfo = _equipInfo;
		if( _equipInfo != null )
		{
			itemIndex = -1;
			SetItemInfo( -1, null );
		}
	}
	
	public void SetItemInfo( int _index, ItemUIInfo _itemInfo )
	{
		itemIndex = ( _itemInfo != null ? _index : -1 );
		itemSlot.SetItemInfo( _itemInfo );
		// The count label is set to 1 regardless of the stack amount.
		itemSlot.labelItemCount.text = "1";
		itemInfo = _itemInfo;
		if( _itemInfo != null )
		{
			equipIndex = -1;
			SetEquipInfo( -1, null );
		}
		else
		{
			if (spriteframebase != null)
			spriteframebase.SetActive (false);			
		}
	}

	public float GetExp( DefineItem.eElement _equipElement )
	{
		if( equipInfo != null )
		{
			DefineItem.eElement itemElement = ( DefineItem.eElement )equipInfo.element;
			// Level 3 with sourceExp 10 gives 30, or 45 when the element matches the target's.
			return ( ( float )equipInfo.level * ( float )equipInfo.sourceExp * ( _equipElement == itemElement ? 1.5f : 1f ) );
		}
		else if( itemInfo != null )
		{
			return itemInfo.itemValue;
		}
		return 0;
	}
	
	void OnClick()
	{
		if( equipIndex < 0 && itemIndex < 0 )
			return;
		if( equipIndex >= 0 )
		{
			clickRecvTarget.SendMessage( "OnRemoveEquipClick", gameObject, SendMessageOptions.DontRequireReceiver );
		}
		if( itemIndex >= 0 )
		{
			clickRecvTarget.SendMessage( "OnRemoveItemClick", gameObject, SendMessageOptions.DontRequireReceiver );
		}
	}
}
