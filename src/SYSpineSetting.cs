/*
 * Dresses a Spine skeleton at Start with a fixed slot-to-attachment table, then applies each entry
 * to the SkeletonAnimation on the same object.
 */
using UnityEngine;
using System.Collections.Generic;

public class SYSpineSetting : MonoBehaviour 
{
	/// <summary>
	/// Keys are slot names and values are attachment names; a null value is passed to SetAttachment
	/// as is.
	/// </summary>
	public Dictionary<string, string> m_SlotList = new Dictionary<string, string>();
	
	// Use this for initialization
	void Start () 
	{
		// Dictionary.Add throws on a repeated key, so every slot name here must stay unique.
		m_SlotList.Add("WING_R", null);
		m_SlotList.Add("HOOD", null);
		m_SlotList.Add("HAND_R", "1.swordman/2.common/swordman_hand_R");
		m_SlotList.Add("HAND_R_B", "1.swordman/2.common/swordman_hand_L");
		m_SlotList.Add("ARM_R", "1.swordman/2.common/swordman_arm_R");
		m_SlotList.Add("W_R", "weapon/1sword/w_sword_n01");
		m_SlotList.Add("W_L", "weapon/shild/w_shield_n02");
		m_SlotList.Add("HAIR", "11.hunter/1.hair/m01/hunter_hair_m01");
		m_SlotList.Add("FACE05", null);
		m_SlotList.Add("FACE04", null);
		m_SlotList.Add("FACE03", null);
		m_SlotList.Add("FACE02", null);
		m_SlotList.Add("FACE01", "emotion/m01/emotion_01_m01");
		m_SlotList.Add("HEAD", "11.hunter/1.hair/m01/hunter_head_m01");
		m_SlotList.Add("WING_L", null);
		m_SlotList.Add("BELT", null);
		m_SlotList.Add("BELT02", null);
		m_SlotList.Add("OUT01", null);
		m_SlotList.Add("OUT02", null);
		m_SlotList.Add("body01", "1.swordman/4.male/swordman_m_body_02");
		m_SlotList.Add("ACC_02", null);
		m_SlotList.Add("ACC_01", null);
		m_SlotList.Add("BODY", "1.swordman/4.male/swordman_m_body_01");
		m_SlotList.Add("SKIRT", null);
	
		// The left and right legs, feet and thighs use the same attachment names, each set on its
		// own slot.
		m_SlotList.Add("LEG_R", "1.swordman/2.common/swordman_leg");
		m_SlotList.Add("FOOT_R", "1.swordman/2.common/swordman_foot");
		m_SlotList.Add("THIGH_R", "1.swordman/4.male/swordman_m_thigh");
		m_SlotList.Add("HIP", "1.swordman/4.male/swordman_m_hip");

		m_SlotList.Add("LEG_L", "1.swordman/2.common/swordman_leg");
		m_SlotList.Add("FOOT_L", "1.swordman/2.common/swordman_foot");
		m_SlotList.Add("THIGH_L", "1.swordman/4.male/swordman_m_thigh");
		
		m_SlotList.Add("SCARF", null);
		m_SlotList.Add("ACC_03", null);
		m_SlotList.Add("HAND_L", "1.swordman/2.common/swordman_hand_L");
		m_SlotList.Add("HAND_L_B", "1.swordman/2.common/swordman_hand_R");
		m_SlotList.Add("ARM_L", "1.swordman/2.common/swordman_arm_L");
		m_SlotList.Add("BACKBAND", null);
		m_SlotList.Add("BACKHAIR", null);
		m_SlotList.Add("W_L01", "weapon/shild/w_shield_b");
		m_SlotList.Add("BACK02", null);
		
		// If the component is missing, ani is null and the loop below throws.
		SkeletonAnimation ani = this.GetComponent<SkeletonAnimation>();
				
		// .NET does not define Dictionary enumeration order, so attachments are set in no
		// guaranteed order.
		foreach(string key in m_SlotList.Keys)
		{
			string val = m_SlotList[key];
			ani.skeleton.SetAttachment(key, val);
		}
	}
		
	// Update is called once per frame
	void Update () 
	{
		
	}
}
