/*
 * An inventory item slot in a scrolling grid. It shows the icon and amount, plus a background and
 * a frame chosen by rarity. A click selects the slot and reports it to the receiver set in init.
 */
using UnityEngine;

public class ItemItemSlot : ScrollUIItem {
    public UILabel lebelItemCount;
    public UITexture spriteItemIcon;
    public UISprite spriteItemLine;
    /// <summary>
    /// spriteBg and spriteItemLine are optional. Every use checks them for null first.
    /// </summary>
    public UISprite spriteBg;
    public UISprite spriteSelect;

    protected GameObject clickRecvTarget;
    protected ItemUIInfo item;

    private bool select = false;
    private bool mount = false;

    /// <summary>
    /// Hides every visual part so the slot starts empty until it is filled.
    /// </summary>
    public void init(GameObject _clickRecvTarget, ScrollUIItem _parentScrollUI) {
        parentScrollUI = _parentScrollUI;
        clickRecvTarget = _clickRecvTarget;
        lebelItemCount.gameObject.SetActive(false);
        spriteItemIcon.gameObject.SetActive(false);
        spriteSelect.gameObject.SetActive(false);
        if(spriteBg != null) {
            spriteBg.gameObject.SetActive(false);
        }
        if(spriteItemLine != null) {
            spriteItemLine.gameObject.SetActive(false);
        }
    }

    public override void SetScrollInfo(int _index, object _obj) {
        ItemUIInfoSlot _info = (ItemUIInfoSlot)_obj;
        // A null entry means the cell is empty, so the slot is cleared.
        if(_obj != null) {
            SetItemInfo(_info.index, _info.equipInfo);
            SetSelect(_info.select);
        } else {
            SetItemInfo(0, null);
        }
    }

   
    public virtual void SetItemInfo(int _index, ItemUIInfo _item) {
        item = _item;
        index = _index;
        if(_item != null) {
            lebelItemCount.gameObject.SetActive(true);
            spriteItemIcon.gameObject.SetActive(true);
            if(spriteBg != null) {
                spriteBg.gameObject.SetActive(true);
                // The background and frame sprite names are both chosen from the item's rarity.
                // MakePixelPerfect then sizes each sprite to its native size.
                spriteBg.spriteName = DefineItem.GetSlotItemBGName(_item.rarity, true);
                spriteBg.MakePixelPerfect();
            }
            if(spriteItemLine != null) {
                spriteItemLine.gameObject.SetActive(true);
                spriteItemLine.spriteName = DefineItem.GetSlotItemFrameName(_item.rarity);
                spriteItemLine.MakePixelPerfect();
            }
            // The amount label shows the raw count with no formatting.
            lebelItemCount.text = item.amount.ToString();
            spriteItemIcon.mainTexture = DefineIcon.GetItemIconName_x80(item.itmeId);
        } else {
            if(spriteBg != null) {
                spriteBg.gameObject.SetActive(false);
            }
            if(spriteItemLine != null) {
                spriteItemLine.gameObject.SetActive(false);
            }
            lebelItemCount.gameObject.SetActive(false);
            spriteItemIcon.gameObject.SetActive(false);
            // Clearing also hides the selection mark. The select flag itself is left unchanged.
            spriteSelect.gameObject.SetActive(false);
        }
    }

    protected virtual void OnClick() {
        // A click on an empty slot, or on one that is already selected, does nothing. Deselecting
        // must come from outside through SetSelect.
        if(item != null && !select) {
            select = true;
            spriteSelect.gameObject.SetActive(select);
            // 선택을한.                
            clickRecvTarget.SendMessage("OnItemClick", this.gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Stores a flag for other code to read back. It does not change anything shown in this slot.
    /// </summary>
    public void SetMount(bool _mount) {
        mount = _mount;
    }

    public bool GetMount() {
        return mount;
    }

    public virtual void SetSelect(bool _selest) {
        select = _selest;
        spriteSelect.gameObject.SetActive(select);
    }

    public int GetIndex() {
        return index;
    }

}
