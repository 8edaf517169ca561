/*
 * Library entry for one weapon: it starts closed at grade 1, then SetLibraryInfo opens it with the
 * player's grade and reward records.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class LibraryUIInfo
{
	public string itemId;
	public string itemName;
	public string itemType;
	public int element;
	public int rarity;
	public int maxGrade;
	public int nowRarity;
	public bool open;
	public int grade;

	public Dictionary<int, int> rewardDic;

	public LibraryUIInfo ( Dictionary<string, object> _dic )
	{
		open = false;

		itemId = SYDefine.convertObjectToString( _dic, "weapon_id" );
		itemName = SYDefine.convertObjectToString( _dic, "name" );
		itemType = SYDefine.convertObjectToString( _dic, "type" );
		rarity = SYDefine.convertObjectToInt( _dic, "rarity" );

		Dictionary<string, object> maxConut = SYDefine.convertObjectToDictionary( _dic, "level_max" );

		// Keeps the key of the last entry, in enumeration order, whose value is non-zero:
		// {"1":5,"2":8,"3":0} gives maxGrade 2, and all zeros leave it at 0.
		foreach ( System.Collections.Generic.KeyValuePair<string, object> ele in maxConut ) {
			int num = int.Parse( ele.Value.ToString() );
			if ( num != 0 )
				maxGrade = int.Parse( ele.Key );

		}

		grade = 1;
		element = int.Parse(_dic["element"].ToString());
		rewardDic = new Dictionary<int, int>();
	}

	/**
		>==========
		*보상을 받을 수 있는가
	*/
	public bool GetReward()
	{
		// True as soon as any recorded reward value is 0; with no records it returns false.
		foreach ( KeyValuePair<int, int> ele in rewardDic )
		{
			if ( ele.Value == 0 )
				return true;
		}

		return false;
	}

	public void SetLibraryInfo( Dictionary<string, object> _dic )
	{
		// Each call adds one reward keyed by "idx", so a repeated idx throws from Dictionary.Add.
		// The rarity index is the weapon rarity's index plus grade minus 1, so grade 1 keeps the
		// base rarity.
		open = true;
		grade = int.Parse(_dic["grade"].ToString());
		rewardDic.Add(int.Parse(_dic["idx"].ToString()), int.Parse(_dic["reward"].ToString()));

		int tempIndex = DefineItem.GetNowRarityIndex( rarity ) + ( grade - 1 );

		nowRarity = DefineItem.RarityList[ tempIndex ];
	}
}
