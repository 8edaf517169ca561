/*
 * Reads the last attack result after a raid fight and picks the next screen once the player moves
 * on. A raid whose status is 0 is reloaded to continue. A cleared raid the user owns plays the
 * DbaestOpen effect when getIsDbeast reports that beast as false. Any other finished raid returns
 * to the raid list.
 */
using System.Collections;
using System.Collections.Generic;

public class RaidResultUI : ResultUI_Job{
	private int level;
	private int levelMax;
	private string raidId;
	private int status;
	private string raid_Id;
	public string owner;
	public override void init(Dictionary<string, object> _dic)
	{
		base.init(_dic);
		
		// id is later matched against raidboss_id entries, while raid_id and owner are what a
		// continuing raid is reloaded with.
		Dictionary<string, object> dic = (Dictionary<string, object>)SYGameDataManager.Instance.getResult("attack_result");
		
		level = int.Parse(dic["level"].ToString());
		levelMax = int.Parse(dic["level_max"].ToString());
		raidId = dic["id"].ToString();
		
		status = SYDefine.convertObjectToInt(dic["status"]);
		raid_Id = SYDefine.convertObjectToString(dic["raid_id"]);
		owner = SYDefine.convertObjectToString(dic["owner"]);
	}
	
	
	//다음으로 넘어 가기 
	public override void NextScene()
	{
		// dbeastInfo may be null, but it is indexed only once the raid is cleared and owned by the
		// user, because && stops at the first false test.
		Dictionary<string, object> dbeastInfo = GetDbeastInfo(raidId);

		// 레이더 연속
		if(status == 0)
		{
			SYGameDataManager.Instance.loadRaidContinue(raid_Id, owner);
		}
		// 레이드 끝남
		else
		{
			// Clear 레이드 이고 Owner 본인이고 비스트 첫오픈 인경우
			if(level == levelMax && owner.Equals(SYMainManager.Instance.userid) && !SYGameDataManager.Instance.getIsDbeast(dbeastInfo["dbeast_id"].ToString()))
			{
				Dictionary<string, object> dic = new Dictionary<string, object>();
				dic.Add("monster_id", dbeastInfo["monster_id"].ToString());
				dic.Add("name", dbeastInfo["name"].ToString());
				
				SYEffectManager.Instance.pushEffect(Effect_Index.DbaestOpen, dic);
			}
			// 레이더 메인으로
			else
			{
				SYSceneManager.Instance.pushLayer(Layer_Index.RaidList);
			}
		}
	}
	
	/// <summary>
	/// Returns the first raid_boss_list entry with that raidboss_id, whatever its level, or null.
	/// </summary>
	private Dictionary<string,object> GetDbeastInfo(string _raidBossId)
	{
		ArrayList list = (ArrayList)SYGameInfoManager.Instance.getData("raid_boss_list");
		
		foreach (object raidboss in list)
		{
			Dictionary<string,object> dic = SYDefine.convertObjectToDictionary(raidboss);

			string id = SYDefine.convertObjectToString(dic["raidboss_id"]);

			if(id.Equals(_raidBossId))
			{
				return dic;
			}

		}

		return null;
	}
}
