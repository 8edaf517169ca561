/*
 * Shows one smithy item in a scroll slot, framing it by stock and passing clicks on stocked items
 * to the receiver.
 */
using UnityEngine;

public class ItemSmithyItem : ItemItemSlot
{
	public override void SetScrollInfo( int _index, object _obj )
	{
		ItemUIInfoSlot info = ( ItemUIInfoSlot )_obj;
		// A null entry clears the slot through SetItemInfo with index 0.
		if( _obj != null )
		{
			SetItemInfo( info.index, info.equipInfo );
			SetSelect( info.select );
		}
		else
		{
			SetItemInfo( 0, null );
		}
	}
	
	public override void SetItemInfo( int _index, ItemUIInfo _item )
	{
		base.SetItemInfo( _index, _item );
		if( item != null )
		{
			// An amount of zero or less gets the frame_box5 frame, and any other amount gets
			// frame_box1_80; MakePixelPerfect resizes to fit the new sprite.
			spriteSelect.spriteName = ( item.amount <= 0 ? "frame_box5" : "frame_box1_80" );
			spriteSelect.MakePixelPerfect();
		}
	}
	
	public void SelectItem( bool _select )
	{
		spriteSelect.gameObject.SetActive( _select );
		lebelItemCount.text = item.amount.ToString();
		spriteSelect.spriteName = ( item.amount <= 0 ? "frame_box5" : "frame_box1_80" );
		spriteSelect.MakePixelPerfect();
	}
	
	public override void SetSelect( bool _selest )
	{
		spriteSelect.gameObject.SetActive( _selest );
	}
	
	protected override void OnClick()
	{
		if( item != null )
		{
			 // Items with an amount of zero ignore clicks.
			 if( item.amount == 0 )
				return;
			clickRecvTarget.SendMessage( "OnItemClick", gameObject, SendMessageOptions.DontRequireReceiver );
		}
	}
}
