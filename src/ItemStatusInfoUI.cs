/*
 * Character list row that, after the base setup, decides whether to show the new icon: it walks
 * the character's job list and turns objIconNew on when GetCharacterJobInfo returns true for any
 * job, and a click opens the Info scene for this character.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemStatusInfoUI : ItemCharacterInfo {

    public GameObject objIconNew;   //캐릭터정보 new 아이콘

	public override void SetCharacterInfo(CharacterUIInfo _characterUIInfo, SYUserScript _user)
	{
		base.SetCharacterInfo(_characterUIInfo, _user);
		
        bool bNew = false;
        ArrayList retJob = SYGameDataManager.Instance.CharacterInfo.getJobList(_characterUIInfo.id);

        foreach (Dictionary<string, object> retJobInfo in retJob)
        {
            string jobId = retJobInfo["job_id"].ToString();

            // No break is needed, since one true result is enough; an empty job list leaves the
            // icon hidden.
            if (SYGameDataManager.Instance.GetCharacterJobInfo(_characterUIInfo.id, jobId))
            {
                bNew = true;
            }
        }
        if (objIconNew != null)
        {
            objIconNew.SetActive(bNew);
        }
	}
    
    void OnCharacterInfoClick()
    {
        Dictionary<string, object> _dic = new Dictionary<string, object>();
        _dic.Add("CharacterId", id);
        SYLoadingManager.Instance.runLoadingPushSceneWithDictionary(Layer_Index.Info, _dic);
    }
}
