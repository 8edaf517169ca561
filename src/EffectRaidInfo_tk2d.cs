/*
 * Holds the encounter objects EffectRaidInfo drives and scrolls their background textures each
 * frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectRaidInfo_tk2d : SYLayer
{
	public SYMonsterScript boss;
	
	public Animation RAID_BOSS_ENCOUNTER;
	
	public Transform tranUp;
	public Transform tranDown;
	
	public float speed = 0.5f;
	public List<Transform> tranList = new List<Transform>();
	
	void Update()
	{
		float value = speed * Time.time;
		for(int i = 0; i < tranList.Count; i++)
		{
			// Even-index rows scroll with negative offsets and odd ones with positive; at speed
			// 0.5 and time 4 the offsets are -2 and 2.
			tranList[i].renderer.material.mainTextureOffset = new Vector2((i % 2 == 0) ? -value : value, 0);
		}
		tranUp.renderer.material.mainTextureOffset = new Vector2( value, 0);
		tranDown.renderer.material.mainTextureOffset = new Vector2(-value, 0);
	}
}
