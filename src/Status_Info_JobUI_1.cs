/*
 * Job tab of a character's status screen that merges the character's own jobs with the full job
 * sheet and hands the result to a ScrollableAreaUIInfo as one dictionary per job. init must run
 * first: it stores targetObj and points the scroll area at the ItemJobUI asset. SetJobInfo then
 * rebuilds jobInfoDic and replaces the whole scroll list through ResetScrollInfo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Status_Info_JobUI_1 : MonoBehaviour {
    private Dictionary<string, JobUIInfo> jobInfoDic = new Dictionary<string, JobUIInfo>();//jobリストの情報

    public ScrollableAreaUIInfo scrollUI;

    private GameObject targetObj;       //버튼 터치시 반응하는 Target Object


    public void init(GameObject _targetObj) //초기화
    {
        targetObj = _targetObj;//터치 이벤트 받을 UI Object
        scrollUI.init("ui_status", "ItemJobUI");
    }

    //job情報を取得
    private void SetJobInfoList(string character_id)
    {
        // For the CHARA0007 id the dictionary stays empty, so SetJobInfo shows no rows. Otherwise
        // the character's jobs go in with true and sheet jobs missing from them with false, and a
        // repeated job id from getJobList makes Add throw.
        jobInfoDic.Clear();

        if (!character_id.Equals("CHARA0007"))
        {
            ArrayList retJobInfo = SYGameDataManager.Instance.CharacterInfo.getJobList(character_id);

            foreach (Dictionary<string, object> dic in retJobInfo)
            {
                JobUIInfo jobInfo = new JobUIInfo(dic, true);
                jobInfoDic.Add(jobInfo.jobId, jobInfo);
            }

            ArrayList retJob = (ArrayList)(SYGameInfoManager.Instance.getData("job_list"));//ジョブ(Job)データシートの情報し取得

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
    //ジョブ(Job)情報する画面のUIを描く
    public void SetJobInfo(CharacterUIInfo _characterInfo)
    {
        SetJobInfoList(_characterInfo.id);

        List<System.Object> jobInfoList = new List<System.Object>();

        foreach (KeyValuePair<string, JobUIInfo> kvp in jobInfoDic)
        {  
            // HLK and DRK are listed only while open is set. Each row dictionary carries its
            // JobUIInfo under JobUIInfo and the character under CharacterUIInfo.
            if (kvp.Key.Equals("HLK") || kvp.Key.Equals("DRK"))
            {
                if (kvp.Value.open)
                {
                    Dictionary<string, System.Object> jobInfo = new Dictionary<string, System.Object>();
                    jobInfo.Add("JobUIInfo", kvp.Value);
                    jobInfo.Add("CharacterUIInfo", _characterInfo);
                    jobInfoList.Add(jobInfo);
                }
            }
            else
            {
                Dictionary<string, System.Object> jobInfo = new Dictionary<string, System.Object>();
                jobInfo.Add("JobUIInfo", kvp.Value);
                jobInfo.Add("CharacterUIInfo", _characterInfo);
                jobInfoList.Add(jobInfo);

            }
        }
        scrollUI.ResetScrollInfo(jobInfoList, targetObj);
    }

    private void LoadScrollItem(JobUIInfo _jobUIInfo, CharacterUIInfo _characterUIInfo)
    {
    }

    #region Sort
    void OnSortClick()
    {
        SYPopupManager.Instance.pushPopup(Popup_Index.Main_Sort);
    }
    #endregion
}
