/*
 * A single creature slot in a scrolling grid. It shows an icon when it holds info and is blank
 * otherwise. A click marks it selected and reports its GameObject to the receiver set in init.
 */
using UnityEngine;

public class ItemDbeastSlot : ScrollUIItem {
    public UITexture textureDbeastIcon;
    public GameObject spriteSelect;

    private GameObject clickRecvTarget;
    private DbeastUIInfo dbeastInfo;

    private bool select = false;

    public DbeastUIInfo getDbeastInfo {
        get {
            return dbeastInfo;
        }
    }

    /// <summary>
    /// Hides the icon and selection mark so the slot starts empty until SetScrollInfo or
    /// SetItemInfo fills it.
    /// </summary>
    public void init(GameObject _clickRecvTarget, ScrollUIItem _parentScrollUI) {
        parentScrollUI = _parentScrollUI;
        clickRecvTarget = _clickRecvTarget;
        textureDbeastIcon.gameObject.SetActive(false);
        spriteSelect.gameObject.SetActive(false);
    }

    public override void SetScrollInfo(int _index, object _obj) {
        DbeastUIInfoSlot dBeastInfo = (DbeastUIInfoSlot)_obj;
        // A null entry means this grid cell has no creature, so the slot is cleared.
        if(_obj != null) {
            SetItemInfo(
                dBeastInfo.index,
                dBeastInfo.equipInfo
            );
            SetSelect(dBeastInfo.select);
        } else {
            SetItemInfo(0, null);
        }
    }

    public void SetItemInfo(int _index, DbeastUIInfo _dbeastInfo) {
        dbeastInfo = _dbeastInfo;
        index = _index;

        if(dbeastInfo != null) {
            textureDbeastIcon.gameObject.SetActive(true);
            textureDbeastIcon.mainTexture = DefineIcon.GetdbeastIcon_x80(_dbeastInfo.monsterId);
        } else {
            textureDbeastIcon.gameObject.SetActive(false);
            spriteSelect.gameObject.SetActive(false);
        }
    }

    void OnClick() {
        // A click on an empty slot, or on one that is already selected, does nothing. Deselecting
        // must come from outside through SetSelect.
        if(dbeastInfo != null && !select) {
            select = true;
            spriteSelect.SetActive(select);
            // 선택을한.                
            clickRecvTarget.SendMessage("OnDbeastClick", this.gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void SetSelect(bool _selest) {
        select = _selest;
        spriteSelect.SetActive(select);
    }

    public int GetIndex() {
        return index;
    }

}
