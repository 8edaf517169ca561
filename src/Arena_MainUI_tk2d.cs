/*
 * Holds the arena main screen's tk2d sprite references, set in the inspector: a scroll map
 * transform, two start sprites, three point sprite lists, a user script, and ally and enemy sprite
 * lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class Arena_MainUI_tk2d : SYLayer
{
	public Transform scrollMap;

	public tk2dSprite spriteStart1;
	public tk2dSprite spriteStart2;

	public List<tk2dSprite> sptireTopPointList = new List<tk2dSprite>();
	public List<tk2dSprite> sptireMiddlePointList = new List<tk2dSprite>();
	public List<tk2dSprite> sptireBottomPointList = new List<tk2dSprite>();

	public SYUserScript userScript;

	public List<tk2dSprite> spriteAllyList = new List<tk2dSprite>();
	public List<tk2dSprite> spriteEnemyList = new List<tk2dSprite>();
	 

	/// <summary>
	/// Hides every ally and enemy sprite; all other references are left untouched.
	/// </summary>
	public override void init()
	{
		for (int i = 0; i < spriteAllyList.Count; i++)
		{
			spriteAllyList[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < spriteEnemyList.Count; i++)
		{
			spriteEnemyList[i].gameObject.SetActive(false);
		}
	}
}
