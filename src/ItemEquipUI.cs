/*
 * Renders one scroll-list row for an equipment item as seen by a given character, and decides
 * whether that character may equip it. SetScrollInfo unpacks the row data and calls init, which
 * stores the item, the character and the character's currently equipped item, then runs
 * ItemLockCheck. ItemLockCheck locks the row if the item is mounted on any character, needs a
 * higher level, or the character's job cannot use its weapon type. Unlocked rows call ItemValue,
 * which shows effects or a stat and compares it with the equipped item. The resulting lockEquip
 * and equipMounting flags are passed to the detail popup on OnItemInfoClick.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemEquipUI : ScrollUIItem
{
	public UISprite spriteFrameInsideList;
    public UISprite spriteBlack;
	public EquipSlotUIInfo equipSlot;
    public UILabel labelItemName;
    public GameObject objItemValueInfo;
    public UILabel labelItemValue1;
    public UILabel labelItemValue2;
    public UISprite spriteIconArrow;
    public UISprite spriteSlectband;
    public UILabel labelItemLock;
    public GameObject buttonItemInfo;

    private EquipUIInfo equipInfo;
    private CharacterUIInfo characterInfo;
    /// <summary>
    /// The item the character currently has equipped for comparison; when null, no up or down
    /// difference is shown.
    /// </summary>
    private EquipUIInfo characterEquip;
    private GameObject targetObj;

    /// <summary>
    /// Set to true by a mounted item, a level shortfall or a job restriction; it decides the row's
    /// visuals and is sent to the popup.
    /// </summary>
    private bool lockEquip;
    /// <summary>
    /// True only when the item is mounted on this same character, not on another one.
    /// </summary>
    private bool equipMounting;

    public override void SetScrollInfo(int _index, object _obj, GameObject _targetObj)
    {
        this.index = _index;
        // Row data must be a dictionary with these three keys; a missing key throws
        // KeyNotFoundException and a wrong value type throws InvalidCastException.
        Dictionary<string, object> dic = (Dictionary<string, object>)_obj;
        init((EquipUIInfo)dic["equipInfo"], (CharacterUIInfo)dic["characterInfo"], (EquipUIInfo)dic["characterEquip"], _targetObj);
    }

    public void init(EquipUIInfo _equipInfo, CharacterUIInfo _characterInfo, EquipUIInfo _characterEquip, GameObject _targetObj)
    {
        targetObj = _targetObj;

        equipInfo = _equipInfo;
        characterInfo = _characterInfo;
        characterEquip = _characterEquip;
        // Reset before ItemLockCheck, whose mounted and level branches only ever set it to true; a
        // true value left from an earlier init would otherwise skip the level and job checks.
        lockEquip = false;

        labelItemName.text = _equipInfo.itemName;
        equipSlot.SetEquipItem(_equipInfo, true);
        ItemLockCheck();
    }

    void ItemValue()
    {
        // Accessories list their effects instead of a single stat, so the comparison arrow and
        // difference label are hidden.
        if (equipInfo.itemType.CompareTo("ACCESSORY") == 0)
        {
            objItemValueInfo.SetActive(true);
            spriteIconArrow.gameObject.SetActive(false);
            labelItemValue2.gameObject.SetActive(false);
            if (equipInfo.effectDic != null)
            {
                // Each effect is shown on its own line.
                string effectText = "";
                foreach (KeyValuePair<string, int> item in equipInfo.effectDic)
                {
                    // The separator goes only before non-first entries, so two effects give
                    // "A\nB". If effectDic is null, labelItemValue1 keeps whatever text it had
                    // before.
                    effectText += (effectText.Length > 0 ? "\n" : "") + DefineItem.GetEquipEffectText(item.Key, item.Value);
                }
                labelItemValue1.text = effectText;
            }
        }
        else
        {
            // Other item types look up their equipment record by idx and compute one stat value;
            // weapons and non-weapons use different server text ids for the label.
            Dictionary<string, object> itemDic = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(equipInfo.idx);
            this.objItemValueInfo.SetActive(true);
            float value = SYGameDataManager.Instance.getEquipmentItemValue(itemDic);
            int type = DefineItem.WeaponType(equipInfo.itemType) ? 2615 : 2616;
            // "N0" rounds to a whole number with group separators, e.g. 1234.6 shows as 1,235
            // under an English culture.
            this.labelItemValue1.text = Define.GetSYServerText(type, value.ToString("N0"));
            EquipValueUpDwon(value);
        }
    }

    void EquipValueUpDwon(float _equipStat)
    {
        if (characterEquip != null)
        {
            // The equipped item's stat is computed the same way, so both values are comparable.
            // Example: this item 120, equipped 100 gives the up icon and "20"; 100 against 120
            // gives the down icon and "20"; equal values hide both.
            Dictionary<string, object> equipItemDic = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(characterEquip.idx);
            float charSetItemStat = SYGameDataManager.Instance.getEquipmentItemValue(equipItemDic);
            if (_equipStat > charSetItemStat)
            {
                spriteIconArrow.gameObject.SetActive(true);
                labelItemValue2.gameObject.SetActive(true);
                labelItemValue2.text = (_equipStat - charSetItemStat).ToString("N0");
                spriteIconArrow.spriteName = "icon_up";
                spriteIconArrow.MakePixelPerfect();
            }
            else if (_equipStat < charSetItemStat)
            {
                spriteIconArrow.gameObject.SetActive(true);
                labelItemValue2.gameObject.SetActive(true);
                labelItemValue2.text = (charSetItemStat - _equipStat).ToString("N0");
                spriteIconArrow.spriteName = "icon_dwon";
                spriteIconArrow.MakePixelPerfect();
            }
            else
            {
                spriteIconArrow.gameObject.SetActive(false);
                labelItemValue2.gameObject.SetActive(false);
            }
        }
        else
        {
            spriteIconArrow.gameObject.SetActive(false);
            labelItemValue2.gameObject.SetActive(false);
        }
    }

    void ItemLockCheck()
    {
        equipMounting = false;
        //장착 여부 있으면 레벨 체크 안하고 장착한 캐릭명 출력
        if (equipInfo.mounting)
        {
            // The lock text names the mounting character, with a different server text id
            // depending on whether it is this character.
            equipMounting = equipInfo.mountingCharaId.Equals(characterInfo.id);
            lockEquip = true;
            int idx = equipMounting ? 2643 : 2640;
            labelItemLock.text = Define.GetSYServerText(idx, equipInfo.mountingCharaName);
            spriteSlectband.gameObject.SetActive(true);
            spriteFrameInsideList.spriteName = "frame_inside_list2";
            spriteFrameInsideList.MakePixelPerfect();
            // Mounted rows keep the dark overlay off; the lock branch below also leaves it off for
            // them.
            spriteBlack.gameObject.SetActive(false);
        }
        else
        {
            spriteSlectband.gameObject.SetActive(false);
        }

        if (!lockEquip)
        {
            // Example: equipLevel 30 with character level 25 locks the row and shows the required
            // level.
            if (equipInfo.equipLevel > characterInfo.level)
            {
                labelItemLock.text = Define.GetSYServerText(2627, equipInfo.equipLevel.ToString());
                lockEquip = true;
            }
            else
            {
                //장비 직업제한 체크
                Dictionary<string, object> job_info = SYGameInfoManager.Instance.getInfoByJobID("job_list", characterInfo.jobId);
                // The job entry must contain "mountable_info"; a missing key or a non-dictionary
                // value throws here.
                Dictionary<string, object> job_mountable_info = (Dictionary<string, object>)job_info["mountable_info"];
                // Item types not listed here leave lockEquip false, so they have no job
                // restriction.
                switch (equipInfo.itemType)
                {
                    case "1SWORD":
                        lockEquip = JobMountable("1sword", job_mountable_info);
                        break;
                    case "2SWORD":
                        lockEquip = JobMountable("2sword", job_mountable_info);
                        break;
                    case "DAGGER":
                        lockEquip = JobMountable("dagger", job_mountable_info);
                        break;
                    case "AXE":
                        lockEquip = JobMountable("axe", job_mountable_info);
                        break;
                    case "BOW":
                        lockEquip = JobMountable("bow", job_mountable_info);
                        break;
                    case "STAFF":
                        lockEquip = JobMountable("staff", job_mountable_info);
                        break;
                    case "SPEAR":
                        lockEquip = JobMountable("spear", job_mountable_info);
                        break;
                    case "SHIELD":
                        lockEquip = JobMountable("shield", job_mountable_info);
                        break;
                }
            }
        }

        if (lockEquip)
        {
            objItemValueInfo.SetActive(false);
            labelItemLock.gameObject.SetActive(true);
            // The dark overlay appears only for level or job locks, not for mounted items.
            spriteBlack.gameObject.SetActive(!equipInfo.mounting);

        }
        else
        {
            // ItemValue runs only for unlocked rows, so stat and comparison labels are never
            // filled for locked ones.
            ItemValue();
            labelItemLock.gameObject.SetActive(false);
            spriteBlack.gameObject.SetActive(false);
            objItemValueInfo.SetActive(true);
        }
    }

    bool JobMountable(string _equipType, Dictionary<string, object> _mountableDic)
    {
        // The flag is read through ToString and int.Parse; 0 means the job cannot equip this type,
        // and a missing key throws KeyNotFoundException.
        int check = int.Parse(_mountableDic[_equipType].ToString());
        if (check == 0)
        {
            labelItemLock.text = Define.GetSYServerText(2641);
            return true;
        }
        return false;
    }

    void OnItemInfoClick()
    {
        // Sends the state computed by the last init, including both lock flags, to the equipment
        // popup.
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("equipInfo", equipInfo);
        data.Add("characterInfo", characterInfo);
        data.Add("targetObj", targetObj);
        data.Add("equip_mounting", equipMounting);
        data.Add("lockEquip", lockEquip);

        SYPopupManager.Instance.pushPopup(Popup_Index.Main_Equip, data);
    }
}
