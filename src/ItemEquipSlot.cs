/*
 * An equipment slot in a scrolling grid. It shows the item, a mounted label and a selection mark.
 * In evolve mode it greys out items that cannot advance. A click selects the slot and reports it
 * to the receiver set in init.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemEquipSlot : ScrollUIItem {
    public EquipSlotUIInfo equipSlot;
    public UISprite spriteSelect;
    public GameObject labelEquip;

    protected GameObject clickRecvTarget;
    protected EquipUIInfo equip;
    protected bool select = false;

    public void init(GameObject _clickRecvTarget, ScrollUIItem _parentScrollUI) {
        parentScrollUI = _parentScrollUI;
        clickRecvTarget = _clickRecvTarget;
        // Redraws equipSlot with whatever equip currently holds. On a fresh slot that is null.
        equipSlot.SetEquipItem(equip, true);
        labelEquip.gameObject.SetActive(false);
        spriteSelect.gameObject.SetActive(false);
    }

    public override void SetScrollInfo(int _index, object _obj) {
        EquipUIInfoSlot _info = (EquipUIInfoSlot)_obj;
        if(_obj != null) {
            SetEquipItem(
                _info.index,
                _info.equipInfo
            );
            SetSelect(_info.select);
        } else {
            SetEquipItem(0, null);
        }
    }

    /// <summary>
    /// Plain display without the evolve check.
    /// </summary>
    public virtual void SetEquipItem(int _index, EquipUIInfo _equip) {
        SetEquipItem(_index, _equip, false);
    }

    public virtual void SetEquipItem(int _index, EquipUIInfo _equip, bool _evolve) {
        // 진화 체크 (레벨이 부족하다면 회색 이미지로 나오도록 한다.)
        equip = _equip;
        index = _index;

        equipSlot.SetEquipItem(equip, true);
        // Resets the tint to white first, so a grey tint from earlier use does not carry over.
        equipSlot.ColorAction(Color.white);

        if(_evolve && equip != null) {
            // Looks up the level cap for the item's current grade. The lookup throws
            // KeyNotFoundException if the grade has no entry.
            int _maxLevel = equip.maxLevel[equip.grade.ToString()];
            if(equip.level < _maxLevel) {
                equipSlot.ColorAction(new Color(0.6f, 0.6f, 0.6f));
            } else {
                // Picks the key of the last non-zero cap before the first zero, in the
                // dictionary's enumeration order. For caps {"1":10,"2":20,"3":0}, maxGrade becomes
                // 2 and the final cap is 20.
                int maxGrade = 1;
                foreach(KeyValuePair<string, int> temp in equip.maxLevel) {
                    if(temp.Value != 0) {
                        maxGrade = int.Parse(temp.Key.ToString());
                    } else if(temp.Value == 0) {
                        break;
                    }
                }

                _maxLevel = equip.maxLevel[maxGrade.ToString()];
                // An item at its grade cap is grey only when that cap is also the final one. With
                // the caps above, grade 1 at level 10 stays white, while grade 2 at level 20 turns
                // grey.
                if(equip.level == _maxLevel) {
                    equipSlot.ColorAction(new Color(0.6f, 0.6f, 0.6f));
                }
            }
        }


        if(equip != null) {
            labelEquip.gameObject.SetActive(equip.mounting);
        } else {
            labelEquip.gameObject.SetActive(false);
        }
    }

    protected virtual void OnClick() {
        if(equip != null && !select) {
            // While the sell popup is open, mounted items cannot be picked.
            if(SYPopupManager.Instance.NowPopupIndex == Popup_Index.Smithy_SellItem &&
                equip.mounting) {
                return;
            }

            SoundManager.Instance.PlayUISound(eUISound.Button);

            select = true;

            spriteSelect.gameObject.SetActive(select);
            // DontRequireReceiver means no error if the target has no OnEquipClick method.
            clickRecvTarget.SendMessage("OnEquipClick", this.gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }

    public virtual void SetSelect(bool _select) {
        select = _select;
        spriteSelect.gameObject.SetActive(select);
    }

    /// <summary>
    /// Also swaps the selection sprite and resizes it to the new sprite's native size.
    /// </summary>
    public virtual void SetSelect(bool _select, string _spriteName) {
        select = _select;
        spriteSelect.gameObject.SetActive(select);
        spriteSelect.spriteName = _spriteName;  
        spriteSelect.MakePixelPerfect();
    }

    public int GetIndex() {
        return index;
    }

}
