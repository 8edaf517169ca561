/*
 * Holds the effect objects that EffectRaidBossKill.init copies into its own fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectRaidBossKill_tk2d : SYLayer
{
	public GameObject objEffect1;
	public GameObject objEffect2;
	public List<GameObject> objEffectList = new List<GameObject>();
	public GameObject objEffect10;
	public GameObject objDbaestSoul;
	public GameObject objDbaestLight;
}
