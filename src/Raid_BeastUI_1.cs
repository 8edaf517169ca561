/*
 * Shows raid bosses in pages of four slots on a horizontally scrolling panel. init shows the
 * summon stone count and requests boss status from the server. result stores each boss's current
 * level by id, then SetBossInfoList folds the static raid boss table into one BossInfo per boss
 * and SetLoadBossSlot builds a page prefab for every four entries. The left and right click
 * handlers tween tranPage from page to page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Raid_BeastUI_1 : SYLayer
{
	public Transform tranPage;

	private int pageCount = 0;
	private int pageIndex = 0;
    /// <summary>
    /// Slots per page; scrollWidth is both the x spacing of pages and the distance tranPage moves
    /// per page.
    /// </summary>
    private int scrollCountWidth = 4;
    private float scrollWidth = 860.0f;

	/// <summary>
	/// The page move lasts divTime/3 = 0.5 seconds.
	/// </summary>
	private const float divTime = 1.5f;

	private List<BossInfo> bossInfoList	   = new List<BossInfo>();
	private Dictionary<string, int> bossStatusInfo = null;

	public UILabel m_labelSummonTicket;

	public override void init ()
	{
        SYEffectManager.Instance.pushEffect(Effect_Index.EffectBlack);

		m_labelSummonTicket.text				= Define.GetSYServerText( 21010, SYGameDataManager.Instance.getUserInfoToInt( "summon_stone" ) ) ;

		RequestRaidList();
	}
	
	private void RequestRaidList()
	{	
		WebObject web = new WebObject();
		web.WebEvent += result;
		web.setParam("command", "raid_boss_status_info");
		
		WebConnector.Instance.request( web );
	}

	/// <summary>
	/// Only an OK state continues. If "info" is absent, bossStatusInfo stays null and every boss
	/// falls back to level 1. A repeated boss_id makes Dictionary.Add throw.
	/// </summary>
	public void result(Dictionary<string, object> _result)
	{
		int state = int.Parse((string)_result["state"]);
		
		if(state == (int)SYDefine.eRESULT.OK)
		{
			ArrayList bossStatus = SYDefine.convertObjectToArray( _result ,"info");

			if(bossStatus != null)
			{
				bossStatusInfo = new Dictionary<string, int>();
				
				foreach(Dictionary<string, object> statusInfo in bossStatus)
				{
					# region Status

					string bossName			= SYDefine.convertObjectToString( statusInfo, "boss_id" );
					int level				= SYDefine.convertObjectToInt( statusInfo, "level" );
					
					bossStatusInfo.Add(bossName, level);

					#endregion
				}
			}

			SetBossInfoList();
			SetLoadBossSlot();
		}
	}

	/// <summary>
	/// Rows of one raidboss_id must be consecutive, since a new BossInfo starts whenever the id
	/// differs from the last entry. Each further row sets maxLevel to its level, and the row
	/// matching the player's current level replaces the entry's data. Example: rows A1, A2, A3, B1
	/// with status A=2 give [A, B], where A has maxLevel 3 and the A2 data.
	/// </summary>
	private void SetBossInfoList()
	{
		ArrayList raidBossList = (ArrayList) SYGameInfoManager.Instance.getData ("raid_boss_list");

		foreach(object item in raidBossList)
		{	
			#region RaidBossInfo

			Dictionary<string, object> bossInfo		= SYDefine.convertObjectToDictionary(item);
			string raidbossId						= SYDefine.convertObjectToString( bossInfo, "raidboss_id" );
			int level								= SYDefine.convertObjectToInt( bossInfo, "level" );

			#endregion

			if(bossInfoList.Count == 0)
			{
				bossInfoList.Add(new BossInfo(bossInfo));
			}
			else if(!raidbossId.Equals(bossInfoList[bossInfoList.Count-1].raidbossId))
			{
				bossInfoList.Add(new BossInfo(bossInfo));
			}				
			else
			{
				bossInfoList[bossInfoList.Count-1].maxLevel = level;

				int currentLevel = GetBossStatusInfo(raidbossId);

				if(currentLevel == level)
				{
					bossInfoList[bossInfoList.Count-1].SetBossInfo(bossInfo);
				}
			}
		}
	}

	private int GetBossStatusInfo(string _raidbossId)
	{
		if(bossStatusInfo != null && bossStatusInfo.ContainsKey(_raidbossId))
		{
			return bossStatusInfo[_raidbossId];
		}

		// Unknown bosses, or no status at all, count as level 1.
		return 1;
	}

	public void SetLoadBossSlot()
	{
		// Ceiling division: 9 bosses give 2 full pages plus 1 for the remainder, so 3 pages. No
		// bosses give 0 pages.
		int pageCount = (bossInfoList.Count % scrollCountWidth != 0 ? 1 : 0) + (bossInfoList.Count / scrollCountWidth);

		this.pageCount = pageCount;

		for(int i=0; i<pageCount; ++i)
		{
			GameObject CreateSlot	= SYResourceManager.loadAssetResourcesGameObject("ui_game", "ItemBossInfoUIList", tranPage);
			Vector3 pos				= new Vector3(scrollWidth * i, 0, 0);
			
			CreateSlot.transform.localPosition  = pos;

			ItemBossInfoUIList Slot = CreateSlot.GetComponent<ItemBossInfoUIList>();
		
			for(int j=0; j<Slot.bossInfoUIList.Count; ++j)
			{
				// On page 2 of 9 bosses, slots map to indices 8..11; slots 9, 10 and 11 are
				// hidden.
				int index = i * scrollCountWidth + j;

				if(index < bossInfoList.Count)
				{
					Slot.bossInfoUIList[j].init(bossInfoList[index]);
				}
				else
				{
					Slot.bossInfoUIList[j].gameObject.SetActive(false);
				}
			}
		}
	}

	private void MoveObject(int _index)
	{
		if(pageIndex == _index)
			return;

		pageIndex = _index;

		Vector3 pos = Vector3.zero;
		// Content moves left by one page width per index; page 2 gives x = -1720.
		pos.x = -(scrollWidth * pageIndex);
		
		StartCoroutine(ActionMoveObject(pos));
	}


	protected IEnumerator ActionMoveObject(Vector3 _pos)
	{

		float startTime		= Time.time;
		float endTime 		= divTime/3.0f;	//UIItem이 움직이는 총 시간
		
		// The start point is taken when the move begins, so a move started during another one
		// continues from the current position.
		Vector3 startPos	= tranPage.localPosition;
		while(true)
		{
			
			float time		= Time.time - startTime;

			//lerp
			Define_Action.Position.Action(tranPage, time, endTime, _pos, startPos);
			
			if(time > endTime)
				break;
			
			
			yield return null;	//ActionComplete
		}
	}

	
	private void OnLeftClick()
	{
		// Clamped to the first page.
		int pageIndex = this.pageIndex-1 < 0 ? 0 : this.pageIndex-1;
		MoveObject(pageIndex);
	}
	
	private void OnRightClick()
	{
		// Clamped to the last page.
		int pageIndex = this.pageIndex+1 > (pageCount-1) ? pageCount-1 : this.pageIndex+1;
		MoveObject(pageIndex);
	}
}
