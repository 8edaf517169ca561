/*
 * Fills one reward or product icon slot from a type string, an ID and a count. setData first hides
 * the line, background, element and grade sprites, then routes by type. Currency-like types get a
 * fixed icon and a server text name, while ITEM and WEAPON look up their row in the game info
 * tables and choose frame and background sprites by rarity. The resulting name, type, ID and value
 * are kept for callers through the read-only properties.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SYItemIcon    
{
    public UITexture m_textureItem;
    public UISprite m_spriteEquipLine;
    public UISprite m_spriteEquipBg;
    public UISprite m_spriteElement;
    public UISprite m_spriteGrade;
    public UILabel m_labelCost;
    public GameObject m_objectCost;

    /// <summary>
    /// Multiplier for the grade sprite's size, applied only in SetEquip.
    /// </summary>
    private float m_rarity_scale;

	private string m_item_name;
	public string ItemName{ get{ return m_item_name;} }

	private string m_item_type;
	public string ItemType{ get{ return m_item_type;} }

	private string m_item_id;
	public string ItemID{ get{ return m_item_id;} }

	private int m_item_value = 0;
	public int ItemValue{ get{ return m_item_value;} }

    // 추가 파라매터
    public void setData(string type, string id, int value, float rarityScale = 1f)
    {
		m_item_type = type;
		m_item_id = id;
		m_item_value = value;

        m_rarity_scale = rarityScale;
        m_spriteEquipLine.gameObject.SetActive(false);
        m_spriteEquipBg.gameObject.SetActive(false);
        m_spriteElement.gameObject.SetActive(false);
        m_spriteGrade.gameObject.SetActive(false);
        // An unrecognised type leaves all four sprites hidden and keeps the name from the previous
        // call, since only the branches set m_item_name.
        switch (type)
        { 
            //돈
            case "GOLD":
				SetMoney(Define.GetSYServerText(SYServerTextID.STR_DLG_PRODUCT_090), "icon_G", value);
                break;
            case "POINT":
				SetMoney(Define.GetSYServerText(SYServerTextID.STR_DLG_PRODUCT_091), "icon_MS", value);
                break;
            case "CASH":
				SetMoney(Define.GetSYServerText(SYServerTextID.STR_DLG_PRODUCT_089), "icon_D", value);
                break;
            case "AP_HEAL":
                SetMoney(Define.GetSYServerText(SYServerTextID.STR_ACTION_POINT_HEAL), "ICON_AP_HEAL", value);
                break;
            case "BP_HEAL":
                SetMoney(Define.GetSYServerText(SYServerTextID.STR_BATTLE_POINT_HEAL), "ICON_BP_HEAL", value);
                break;
                //소환석
            case "SUMMON_STONE":
                SetMoney(Define.GetSYServerText(SYServerTextID.STR_SUMMON_STONE), "ICON_SS", value);
                break;
                //아이템, 무기
            case "WEAPON":
                SetEquip(id);
                break;
            case "ITEM":
                SetItem(id, value);
                break;
        }
    }

    void SetMoney(string _name, string _sptieName, int _count)
    {
		m_item_name = _name;
        m_textureItem.mainTexture = DefineIcon.GetECTIconName(_sptieName);
        if (m_labelCost != null)
        {
            // N0 groups thousands and drops decimals, so 12345 shows as "X 12,345" under a culture
            // that uses commas.
            m_labelCost.text = "X " + _count.ToString("N0");
        }
        m_spriteEquipBg.gameObject.SetActive(true);
        m_spriteEquipBg.spriteName = "BG_I_N_ICON2";
    }

    void SetItem(string _itemId, int _count)
    {
        m_spriteEquipLine.gameObject.SetActive(true);
        m_spriteEquipBg.gameObject.SetActive(true);
        
        // The item row's name and rarity supply the stored name and the rarity-based background
        // and frame sprites.
        Dictionary<string, object> itemInfo = SYGameInfoManager.Instance.getInfoByItemID("item_list", _itemId);
		m_item_name = SYDefine.convertObjectToString(itemInfo, "name");
        DefineItem.eRarity rare = (DefineItem.eRarity)SYDefine.convertObjectToInt(itemInfo, "rarity");

        m_textureItem.mainTexture = DefineIcon.GetItemIconName_x80(_itemId);
        m_spriteEquipBg.spriteName = DefineItem.GetSlotItemBGName(rare, true);
        m_spriteEquipLine.spriteName = DefineItem.GetSlotItemFrameName(rare);
        if (m_labelCost != null)
        {
            m_labelCost.text = "X " + _count.ToString("N0");
        }
    }

    void SetEquip(string _equipId)
    {
        // The cost object is only ever hidden here, and no method in this class shows it again, so
        // an icon reused after an equipment entry keeps it hidden.
        if (m_objectCost != null)
        {
            m_objectCost.SetActive(false);
        }

        m_spriteEquipLine.gameObject.SetActive(true);
        m_spriteEquipBg.gameObject.SetActive(true);
        m_spriteGrade.gameObject.SetActive(true);

        Dictionary<string, object> equipInfo = SYGameInfoManager.Instance.getInfoByEquipID("equipments_list", _equipId);
        DefineItem.eRarity rare = (DefineItem.eRarity)SYDefine.convertObjectToInt(equipInfo, "rarity");
		m_item_name = SYDefine.convertObjectToString(equipInfo, "name");

        // Weapon types also get an element icon and an element-aware background, while other
        // equipment falls back to the item frame and background.
        string weaponType = SYDefine.convertObjectToString(equipInfo, "type");
        // 무기
        if (DefineItem.WeaponType(weaponType))
        {
            DefineItem.eElement ele = (DefineItem.eElement)SYDefine.convertObjectToInt(equipInfo, "element");
            m_spriteElement.gameObject.SetActive(true);
            m_spriteElement.spriteName = DefineIcon.GetElementIcon_S(ele);
            m_spriteEquipLine.spriteName = DefineItem.GetSlotEquipFrameName(rare);
            m_spriteEquipBg.spriteName = DefineItem.GetSlotEquipBGName(ele, rare, true);
        }
        else
        { 
            m_spriteEquipLine.spriteName = DefineItem.GetSlotItemFrameName(rare);
            m_spriteEquipBg.spriteName = DefineItem.GetSlotItemBGName(rare, true);
        }
        m_spriteGrade.spriteName = DefineIcon.GetRarityIcon(rare);
        m_spriteGrade.MakePixelPerfect();

        // Scaling follows MakePixelPerfect, so it applies to the sprite's native size; with scale
        // 0.5 a 45x45 grade becomes 22x22 after int truncation.
        if (m_rarity_scale != 1f)
            m_spriteGrade.SetDimensions((int)(m_spriteGrade.width * m_rarity_scale), (int)(m_spriteGrade.height * m_rarity_scale));

        // Looks up the texture by the equipment's own type and ID, then switches the widget to the
        // Unlit/Transparent Colored shader.
        m_textureItem.mainTexture = DefineIcon.GetEquipIconName_x80(weaponType, _equipId, 1);
        m_textureItem.shader = Shader.Find("Unlit/Transparent Colored");
    }
}
