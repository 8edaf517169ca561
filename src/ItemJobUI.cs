/*
 * Renders one scroll-list row for a job the character can hold. SetScrollInfo unpacks the job and
 * character from the row data and calls init, which sets the name and icon and then picks one of
 * three states. The state is the current job (highlight band and level), an open job (level and a
 * possible new icon) or a locked job (dark overlay and prerequisite text). OnJobInfoClick opens
 * the job popup with the same data and a flag derived from the job's open state.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemJobUI : ScrollUIItem
{
	public UISprite spriteFrameInsideList;
    public UISprite spriteBlack;
	public UISprite spriteJobIcon;
	public UILabel labelJobName;
    public UILabel labelJobLevel;
    public UISprite spriteSlectband;
    public UILabel labelItemLock;
	public GameObject objNewIcon;
    
    private JobUIInfo jobInfo;
    private CharacterUIInfo characterInfo;

    private GameObject targetObj;

    private bool lockEquip;


    public override void SetScrollInfo(int _index, object _obj, GameObject _targetObj)
    {
        this.index = _index;
        Dictionary<string, object> dic = (Dictionary<string, object>)_obj;
        // The row data dictionary must hold the "JobUIInfo" and "CharacterUIInfo" keys with those
        // types, or this throws.
        init((JobUIInfo)dic["JobUIInfo"], (CharacterUIInfo)dic["CharacterUIInfo"],_targetObj);
    }

    public void init(JobUIInfo _jobInfo, CharacterUIInfo _characterInfo,GameObject _targetObj)
    {
        targetObj = _targetObj;

        jobInfo = _jobInfo;
        characterInfo = _characterInfo;         
        labelJobName.text = jobInfo.jobName;

		spriteJobIcon.spriteName = DefineIcon.GetJobIconName(jobInfo.jobId, DefineIcon.eIconSize.X80);
		spriteJobIcon.MakePixelPerfect ();

		// The overlay is hidden first and only the locked branch turns it back on.
		spriteBlack.gameObject.SetActive (false);

        // The current-job check comes before the open check, so the character's own job is
        // highlighted whatever its open flag says.
        if(_jobInfo.jobId.CompareTo(_characterInfo.jobId) == 0)
        {
            labelJobLevel.gameObject.SetActive(true);
            labelJobLevel.text = Define.GetSYServerText(2810, jobInfo.jobLevel.ToString());
			spriteFrameInsideList.spriteName = "frame_inside_list2";
			spriteFrameInsideList.MakePixelPerfect ();
            spriteSlectband.gameObject.SetActive(true);
			labelItemLock.gameObject.SetActive (false);
			objNewIcon.gameObject.SetActive (false);
        }
        else if(jobInfo.open)
        {
            labelJobLevel.gameObject.SetActive(true);
            labelJobLevel.text = Define.GetSYServerText(2810, jobInfo.jobLevel.ToString());
			spriteFrameInsideList.spriteName = "frame_inside_list2";
			spriteFrameInsideList.MakePixelPerfect ();
            labelItemLock.gameObject.SetActive(false);
            spriteSlectband.gameObject.SetActive(false);
			// Whether the new icon shows depends only on what GetCharacterJobInfo returns for this
			// character and job.
			objNewIcon.SetActive (SYGameDataManager.Instance.GetCharacterJobInfo(_characterInfo.id,_jobInfo.jobId));
        }
        else 
        {
            spriteFrameInsideList.spriteName = "frame_inside_list";
			spriteFrameInsideList.MakePixelPerfect ();
            labelJobLevel.gameObject.SetActive(false);
            labelItemLock.gameObject.SetActive(true);
            // Only the first two prerequisites are shown. Example: [A, B, C] shows A and B, [A]
            // shows A with an empty second argument, and an empty or null list leaves the label
            // blank.
            if(jobInfo.preJobList != null)
            {
                if (jobInfo.preJobList.Count >= 2)
                {
                    labelItemLock.text = Define.GetSYServerText(2819, jobInfo.preJobList[0].ToString(), jobInfo.preJobList[1].ToString());
                }
                else if (jobInfo.preJobList.Count >= 1)
                {
                    labelItemLock.text = Define.GetSYServerText(2819, jobInfo.preJobList[0].ToString(),string.Empty);
                }
                else
                {
                    labelItemLock.text = string.Empty;
                }
            }
            else
            {
                labelItemLock.text = string.Empty;
            }
			objNewIcon.gameObject.SetActive (false);
            spriteSlectband.gameObject.SetActive(false);
			spriteBlack.gameObject.SetActive (true);
        }
        
    }
    
    void OnJobInfoClick()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("jobInfo", jobInfo);
        data.Add("characterInfo", characterInfo);
        // "Y" or "N" follows only the open flag, not whether this is the character's current job.
        data.Add("button", jobInfo.open? "Y" : "N");
        data.Add("targetObj", targetObj);

        SYPopupManager.Instance.pushPopup(Popup_Index.Main_Job, data);
    }
}
