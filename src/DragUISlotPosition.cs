/*
 * Attaches a dropped item transform to this slot, placing it under tk2dTran and resetting its
 * scale and position. It reports set, press and destroy events to clickRecvTarget by SendMessage.
 * The set and press messages carry the item's SYUserScript, and the destroy message carries its
 * m_ID. Every message is sent with DontRequireReceiver, so a target without a matching handler is
 * skipped silently.
 */
using UnityEngine;

public class DragUISlotPosition : DragUISlot
{
    public Transform    tk2dTran;

    public override void SetItem(Transform _item) 
    {
        item = _item;
        if( null != _item )
        {
            // The local position is read before re-parenting, because assigning Transform.parent
            // keeps the world position and so changes localPosition.
            Vector3 itemvector = item.localPosition;
            item.parent = tk2dTran;
            item.localScale = Vector3.one;
            // An item whose old local x and y were both exactly zero ends at (0.1, 0, 0); any
            // other item ends at the origin. For example, (0, 0, 5) becomes (0.1, 0, 0) and (3, 2,
            // 0) becomes (0, 0, 0).
            if( itemvector.x == 0 && itemvector.y ==0 )
            {
                item.localPosition = new Vector3(0.1f,0,0);
            }
            else
            {
                item.localPosition = Vector3.zero;
            }
            clickRecvTarget.SendMessage("OnSetDargUISlotClick", gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
    
    protected override void OnPress (bool isDown)
    {
        base.OnPress(isDown);
        if( isDown && null != clickRecvTarget )
        {
            if( item != null )
            {
                SYUserScript charaScript = item.gameObject.GetComponent<SYUserScript>();
                clickRecvTarget.SendMessage("OnDargUISlotClick", charaScript , SendMessageOptions.DontRequireReceiver);
            }
        }
        else if ( !isDown && null != clickRecvTarget )
        {
            if( item != null )
            {
                // On release the same message name carries the bool false instead of a
                // SYUserScript, so the receiver must accept either argument type.
                clickRecvTarget.SendMessage("OnDargUISlotClick", isDown , SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public override void DestroyItem(Transform _item)
    {
        item = _item;
        if( null != clickRecvTarget )
        {
            if( item != null )
            {
                SYUserScript charaScript = item.gameObject.GetComponent<SYUserScript>();
                // The character's m_ID is reported before base.DestroyItem runs, while the item
                // and its component still exist.
                clickRecvTarget.SendMessage("OnDestroySlotChara", charaScript.m_ID, SendMessageOptions.DontRequireReceiver);
            }
        }
        base.DestroyItem(_item);
    }
}
