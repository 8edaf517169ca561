/*
 * Tracks which owned items a character has equipped and turns them into per-slot numbers for
 * attack and defense. setEquipItem must run before anything reads slot data: it stores the
 * slot-to-idx map and the owned-equipment list, then fills the five slot values that the VALUE
 * properties and getTotalAttack/getTotalDefance read. A slot's entry is found by taking its idx
 * from the mount map and scanning the owned list for an entry with the same idx. The weapon slot
 * also sets m_WeaponType, which decides whether attack adds INT or STR.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Define_Equip : MonoBehaviour
{

    // ------------------------------
    private SYCharacterScript m_Character;
    // どのアイテムを装備しているかの情報
    // character.json の equipment
    // { "weapon": 1, "armor": 1, "shield": 1, "helmet": 1, "accessory": 1 }
    private Dictionary<string, System.Object> m_MountItem;
    // 所有しているアイテムの情報
    // 実際に身につけているかどうかはm_MountItemで決める
    // character.json の equips
    // [ { "idx": 2, "item_id": 1, "exp": 0, "level": 1, "slot": 0, "gem_id": 0 }, { "idx": 3, "item_id": 1, "exp": 0, "level": 1, "slot": 1, "gem_id": 0 } ]
    private System.Collections.ArrayList m_Equipments;

    /// <summary>
    /// Holds the five slot keys seeded by init, and setEquipItem walks exactly these keys, so a
    /// slot missing from here is never computed.
    /// </summary>
    private Dictionary<string, float> m_value_list = new Dictionary<string, float> ();
    public string m_WeaponType = "1SWORD";

    public Define_Equip()
    {
        m_Character = null;
        init();
    }

    public Define_Equip ( SYCharacterScript character )
    {
        m_Character = character;
        init();
    }

    /// <summary>
    /// The dictionary always holds these five keys from init, so each property reads 0 before
    /// setEquipItem runs instead of throwing.
    /// </summary>
    public float WEAPON_VALUE { get { return m_value_list["weapon"]; } }
    public float SHIELD_VALUE { get { return m_value_list["shield"]; } }
    public float HELMET_VALUE { get { return m_value_list["helmet"]; } }
    public float ARMOR_VALUE { get { return m_value_list["armor"]; } }
    public float ACCESSORY_VALUE { get { return m_value_list["accessory"]; } }

    private void init()
    {
        m_value_list.Clear ();
        m_value_list["weapon"] = 0;
        m_value_list["shield"] = 0;
        m_value_list["helmet"] = 0;
        m_value_list["armor"] = 0;
        m_value_list["accessory"] = 0;
    }

    /// <summary>
    /// Scans the whole list and compares idx after parsing it from its string form. It returns null
    /// when no owned item matches, which setEquipItem treats as an empty slot. m_Equipments must
    /// already be set by setEquipItem.
    /// </summary>
    public Dictionary<string, System.Object> getEquipmentIdx (int idx)
    {
        foreach ( System.Object obj in m_Equipments )
        {
            Dictionary<string, System.Object> item = (Dictionary<string, System.Object>)obj;
            if ( int.Parse ( item["idx"].ToString () ) == idx )
                return item;
        }
        return null;
    }

    public Dictionary<string, System.Object> getEquipmentItem ( string equip_type )
    {
        // Throws KeyNotFoundException if the mount map has no entry for the slot. A mount idx of 0
        // with no owned item of idx 0 yields null.
        return getEquipmentIdx ( int.Parse ( m_MountItem[equip_type].ToString () ) );
    }

    public void setEquipItem ( Dictionary<string, System.Object> mount_item, System.Collections.ArrayList equipments )
    {
        m_MountItem = mount_item;
        m_Equipments = equipments;

        // create key list
        List<string> keys = new List<string>( m_value_list.Keys );
        foreach (string key in keys) 
        {
            // get equipment info
            m_value_list[key] = 0;
            // An empty weapon slot skips the rest of this iteration, so m_WeaponType then keeps
            // whatever value it already had.
            Dictionary<string, System.Object> eq_item = getEquipmentItem(key);
            
            // skip empty slots
            if(eq_item == null)
                continue;

            // get weapon type from the equipment table
            Dictionary<string, System.Object> item = (Dictionary<string, System.Object>)
                SYGameInfoManager.Instance.getInfoByAnyKey ( 
                                "equipments_list", 
                                eq_item["item_id"].ToString (), 
                                "weapon_id" 
                );
            
            // Only the weapon slot sets this, so the weapon type comes from the equipped
            // weapon.
            if ( key.Equals ( "weapon" ) )
                m_WeaponType = item[ "type" ].ToString ();

            // The stored number comes from the data manager's calculation on the owned entry, not
            // from the table row fetched above.
            m_value_list[key] = SYGameDataManager.Instance.getEquipmentItemValue ( eq_item );
        }
    }

    public float getValue ( string equip_type )
    {
        return m_value_list[equip_type];
    }

    // ------------------------------
    public float getTotalAttack ( Define_Status status)
    {
        // With the rate at 1.0 the stat is added unscaled. Weapon value 30 plus STR 24 gives 54,
        // and a STAFF adds INT instead.
        float weapon_rate = 1.0f;

        if ( m_WeaponType.Equals ( "STAFF" ) )
        {
            return getTotalAttack () + status.INT * weapon_rate;
        }
        else
        {
            return getTotalAttack () + status.STR * weapon_rate;
        }
    }

    public float getTotalDefance ( Define_Status status )
    {
        // Shield 5, helmet 3, armor 10, accessory 2 and VIT 22 give 42. The weapon slot never
        // counts toward defense.
        return getTotalDefance () + status.VIT;
    }

    public float getTotalAttack ()
    {
        return ( float ) WEAPON_VALUE;
    }

    public float getTotalDefance ()
    {
        return ( float ) ( SHIELD_VALUE + HELMET_VALUE + ARMOR_VALUE + ACCESSORY_VALUE );
    }
}
