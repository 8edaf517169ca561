/*
 * Holds a set of owned equipment items and mount entries that record which item each character has
 * in each slot. Mount entries are keyed by "character_id" and map "weapon", "shield", "helmet",
 * "armor" and "accessory" to an equipment "idx", which getEquipmentItem resolves through the
 * equipment list. The effect methods combine these with "equipments_list" game info to total an
 * effect across the five slots, or to take its largest value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SYClasses;
using SYGlobal;

public class SYEquipmentInfo {
	/// <summary>
	/// Equipment dictionaries, each with an "idx" that is parsed as int; lookups return the first
	/// entry with a given idx.
	/// </summary>
	private ArrayList m_equipments = new ArrayList();
	/// <summary>
	/// Per-character mount dictionaries; addEquip keeps one entry per character_id.
	/// </summary>
	private ArrayList m_equipment_mount_info = new ArrayList();
	
	public SYEquipmentInfo()
	{
		m_equipments = new ArrayList();
		m_equipment_mount_info = new ArrayList();
	}
	
	public SYEquipmentInfo(ArrayList equipments, ArrayList mount_info)
	{
		setInfo(equipments,mount_info);
	}
	
	public SYEquipmentInfo(ArrayList equipments, Dictionary<string, object> mount_info)
	{
		setInfo(equipments,mount_info);
	}
	
	/// <summary>
	/// Both lists are kept by reference. A null mount list clears whatever list is currently held,
	/// and that may be a list a caller passed in earlier.
	/// </summary>
	public void setInfo(ArrayList equipments, ArrayList mount_info)
	{
		m_equipments = equipments;
		if(mount_info != null)
		{
			m_equipment_mount_info = mount_info;
		}
		else
		{
			m_equipment_mount_info.Clear();
		}
	}
	
	/// <summary>
	/// Makes the given dictionary the only mount entry; null leaves the mount list empty.
	/// </summary>
	public void setInfo(ArrayList equipments, Dictionary<string, object> mount_info)
	{
		m_equipments = equipments;
		m_equipment_mount_info.Clear();
		if(mount_info != null)
		{
			m_equipment_mount_info.Add(mount_info);
		}
	}
	
	public ArrayList getEquipmentList()
	{
		return m_equipments;
	}

	public ArrayList getEquipmentMountList()
	{
		return m_equipment_mount_info;
	}

	public void updateEquipment(Dictionary<string, object> item)
	{
		int itemIdx = int.Parse(item["idx"].ToString());
		// Every entry with the same idx receives all of item's keys; keys not in item are kept,
		// and when nothing matches, nothing changes.
		foreach (Dictionary<string, object> equipData in m_equipments)
		{
			if(int.Parse(equipData["idx"].ToString()) == itemIdx)
			{
				foreach(KeyValuePair<string,object> kvPair in item)
				{
					equipData[kvPair.Key] = kvPair.Value;
				}
			}
		}
	}

	public void removeEquipment(int removeidx)
	{
		// 큰 인덱스부터
		for (int i = m_equipments.Count - 1; i >= 0; i--)
		{
			Dictionary<string, object> item_data = (Dictionary<string, object>)m_equipments[i];
			int idx = int.Parse(item_data["idx"].ToString());
			// Because of the break, only the matching entry nearest the end is removed.
			if (removeidx == idx)
			{
				m_equipments.RemoveAt(i);
				break;
			}
		}
	}

	public void removeEquipment(Dictionary<string, object> removeItem)
	{
		int removeidx = int.Parse(removeItem["idx"].ToString());
		removeEquipment(removeidx);
	}


	public void addEquipment(Dictionary<string, object> item)
	{
		// No idx check is made, so a duplicate idx can be added.
		m_equipments.Add(item);
	}

	public void addEquipments(ArrayList items)
	{
		foreach (Dictionary<string, object> item in items)
		{
			addEquipment(item);
		}
	}
	
	public Dictionary<string, object> getEquipmentIdx(int idx)
	{
		foreach (object objequipdata in m_equipments)
		{
			Dictionary<string,object> equipdata = (Dictionary<string,object>) objequipdata;
			if (int.Parse(equipdata["idx"].ToString()) == idx)
			{
				return equipdata;
			}
		}
		return null;
	}
	
	public Dictionary<string, object> getEquipmentMountInfo(string character_id)
	{
		foreach (Dictionary<string, object> equipInfo in m_equipment_mount_info)
		{
			if (character_id.Equals(equipInfo["character_id"].ToString()))
			{
				return equipInfo;
			}
		}
		return null;
	}

	// 같은 캐릭이 있을때
	public void setEquip(string character_id, Dictionary<string, object> item_info)
	{
		for (int i = 0; i < m_equipment_mount_info.Count; i++)
		{
			Dictionary<string, object> equipInfo = (Dictionary<string, object>)m_equipment_mount_info[i];
			if (character_id.Equals(equipInfo["character_id"].ToString()))
			{
				// The whole mount entry is replaced, not merged. Unlike addEquip, nothing is added
				// when no entry has this id.
				m_equipment_mount_info[i] = item_info;

				break;
			}
		}
	}

	// 캐릭이 없을때 장비 장착
	public void addEquip(Dictionary<string, object> item_info)
	{
		string character_id = item_info["character_id"].ToString();

		for (int i = 0; i < m_equipment_mount_info.Count; i++)
		{
			Dictionary<string, object> equipInfo = (Dictionary<string, object>)m_equipment_mount_info[i];
			if (character_id.Equals(equipInfo["character_id"].ToString()))
			{
				// Replaces the existing entry for the same character, or appends a new one when
				// there is none.
				m_equipment_mount_info[i] = item_info;
				return;
			}
		}
		
		m_equipment_mount_info.Add(item_info);
	}
	
	public void removeEquip(string character_id)
	{
		for(int i = 0;i < m_equipment_mount_info.Count;i++)
		{
			Dictionary<string, object> equipInfo = (Dictionary<string, object>)m_equipment_mount_info[i];
			if(character_id.Equals(equipInfo["character_id"].ToString()))
			{
				// Only the first entry for the character is removed.
				m_equipment_mount_info.RemoveAt(i);
				break;
			}
		}
	}
	
	public Dictionary<string, object> getEquipmentItem(Dictionary<string, object> mount_item, string equip_type)
	{
		// The slot value is parsed as an equipment idx; "0", or any idx with no item, gives null.
		return getEquipmentIdx(int.Parse(mount_item[equip_type].ToString()));
	}

	public float getEffectValue(string character_id, string effectStr)
	{
		float value = 0;
		// Each slot's item_id is looked up in "equipments_list" by its "weapon_id" column, and the
		// item's "effect" value under effectStr is added. Example: a weapon effect of 5 and an
		// armor effect of 3 give 8; when nothing matches, the result is 0.
		Dictionary<string, object> equipInfo = getEquipmentMountInfo(character_id);
		
		List<string> equip_types = new List<string>();
		equip_types.Add("weapon");
		equip_types.Add("shield");
		equip_types.Add("helmet");
		equip_types.Add("armor");
		equip_types.Add("accessory");
		
		foreach(string equip_type in equip_types)
		{
			Dictionary<string, object> equip_data = getEquipmentItem(equipInfo, equip_type);
			if (equip_data == null) continue;
			
			string item_id = SYDefine.convertObjectToString(equip_data, "item_id");
			Dictionary<string, object> weaponInfo = (Dictionary<string,object>)SYGameInfoManager.Instance.getInfoByAnyKey("equipments_list", item_id, "weapon_id");
			Dictionary<string, object> effectDic = SYDefine.convertObjectToDictionary(weaponInfo, "effect");
			if(effectDic != null)
			{
				foreach (KeyValuePair<string,object> kv in effectDic)
				{
					if (kv.Key.Equals(effectStr))
					{
						value += float.Parse(kv.Value.ToString());
					}
				}
			}
		}
		
		return value;
	}
	
	public int getEffectHighValue(string character_id, string effectStr)
	{
		// Starts at 0, so the result is the largest value above 0 among the slots, or 0 when no
		// slot has one. Values must parse as int.
		int value = 0;
		Dictionary<string, object> equipInfo = getEquipmentMountInfo(character_id);
		
		List<string> equip_types = new List<string>();
		equip_types.Add("weapon");
		equip_types.Add("shield");
		equip_types.Add("helmet");
		equip_types.Add("armor");
		equip_types.Add("accessory");
		
		foreach(string equip_type in equip_types)
		{
			Dictionary<string, object> equip_data = getEquipmentItem(equipInfo, equip_type);
			if (equip_data == null) continue;
			
			string item_id = SYDefine.convertObjectToString(equip_data, "item_id");
			Dictionary<string, object> weaponInfo = (Dictionary<string,object>)SYGameInfoManager.Instance.getInfoByAnyKey("equipments_list", item_id, "weapon_id");
			Dictionary<string, object> effectDic = SYDefine.convertObjectToDictionary(weaponInfo, "effect");
			if(effectDic != null)
			{
				foreach (KeyValuePair<string,object> kv in effectDic)
				{
					if (kv.Key.Equals(effectStr))
					{
						int tempvalue = int.Parse(kv.Value.ToString());
						if(value < tempvalue)
						{
							value = tempvalue;
						}
					}
				}
			}
		}
		
		return value;
	}
}
