/*
 * Job tab of a character's status screen: SetJobInfo merges the character's own jobs with the full
 * job sheet into jobInfoDic and loads one ItemJobUI row per job into scrollUI. init must store
 * targetObj first, because every row receives it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Status_Info_JobUI : MonoBehaviour {

    private Dictionary<string, JobUIInfo> jobInfoDic = new Dictionary<string, JobUIInfo>();
    public ScrollUI scrollUI;		//スクロールUI

    private GameObject targetObj;       //버튼 터치시 반응하는 Target Object

    public void init(GameObject _targetObj) //초기화
    {
        targetObj = _targetObj;// タッチイベントを受けるUI Object
	}

    private void SetJobInfoList(string character_id)
    {
        // Clearing first means the CHARA0007 id ends with no jobs and an empty scroll. The
        // character's jobs are added with true, then sheet jobs not yet present with false, and a
        // job id repeated in getJobList makes Add throw.
        jobInfoDic.Clear();

        if (!character_id.Equals("CHARA0007"))
        {
            ArrayList retJobInfo = SYGameDataManager.Instance.CharacterInfo.getJobList(character_id);

            foreach (Dictionary<string, object> dic in retJobInfo)
            {
                JobUIInfo jobInfo = new JobUIInfo(dic, true);
                jobInfoDic.Add(jobInfo.jobId, jobInfo);
            }

            ArrayList retJob = (ArrayList)(SYGameInfoManager.Instance.getData("job_list"));//ジョブデータシート

            foreach (Dictionary<string, object> dic in retJob)
            {
                string sJobId = dic["job_id"].ToString();
                if (!jobInfoDic.ContainsKey(sJobId))
                {
                    JobUIInfo jobInfo = new JobUIInfo(dic, false);
                    jobInfoDic.Add(jobInfo.jobId, jobInfo);
                }
            }
        }
	}

    public void SetJobInfo(CharacterUIInfo _characterInfo)
    {
        SetJobInfoList(_characterInfo.id);

        scrollUI.Clear();
        foreach (KeyValuePair<string, JobUIInfo> kvp in jobInfoDic)
        {
            // HLK and DRK rows appear only while their open flag is set; every other job is always
            // listed.
            if (kvp.Key.Equals("HLK") || kvp.Key.Equals("DRK"))
            {
                if (kvp.Value.open)
                {
                    LoadScrollItem(kvp.Value, _characterInfo);
                }
            }
            else
            {
                LoadScrollItem(kvp.Value, _characterInfo);
            }
        }
    }

    /// <summary>
    /// Each call loads a fresh prefab instance, so SetJobInfo clears scrollUI before its loop to
    /// keep rows from piling up.
    /// </summary>
    private void LoadScrollItem(JobUIInfo _jobUIInfo, CharacterUIInfo _characterUIInfo)
    {
        GameObject itemObj = SYResourceManager.loadAssetResourcesGameObject("ui_status", "ItemJobUI");
        scrollUI.AddDragItem(itemObj);
        ItemJobUI item = itemObj.GetComponent<ItemJobUI>();
        item.init(_jobUIInfo, _characterUIInfo, targetObj);
    }

    #region Sort
    void OnSortClick()
    {
        SYPopupManager.Instance.pushPopup(Popup_Index.Main_Sort);
    }
    #endregion
}
