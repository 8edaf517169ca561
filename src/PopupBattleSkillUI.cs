/*
 * A battle skill selection popup. In tutorial missions it lists only the tutorial's skill and
 * returns before base.init, and cancel is ignored. Otherwise it shows the turn character's SP as
 * text and as a slider, then adds one skill row for each job skill whose key is at most the job
 * level.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupBattleSkillUI : SYLayer_Popup
{
	public UILabel labelSp;
	
	public UISlider sliderSp;
	
	public ScrollUI scrollUI;

	public override void init ()
	{
		if( SYGameDataManager.Instance.GetMissionType () == SYGameDataManager.eMissionType.TutorialMission )
		{
			scrollUI.Clear();

			GameObject go = Define.Load("prefab/popup/Battle/ScrollItem/ItemButtonSkillInfo");

			scrollUI.AddDragItem(go);
										
			ItemButtonSkillInfo item = go.GetComponent<ItemButtonSkillInfo>();

			// The tutorial path returns here and never reaches base.init at the end of the method.
			item.init(SYTutorialManager.Instance.getSkillID());

			return;
		}

		string id = SYGameLogicProcess.Instance.getTurnCharacter().m_ID;
		
		int sp = SYGameLogicProcess.Instance.getTurnCharacter().MP;
		
		int maxSP = SYGameLogicProcess.Instance.getTurnCharacter().MaxMP;
		
		labelSp.text = sp + "/" + maxSP;
		
		// Float division gives the slider fraction, so 30 SP of 120 gives 0.25.
		float valueSP = (float)sp / (float)maxSP;
		
		sliderSp.value = valueSP;
		
		JobUIInfo jobInfo = new JobUIInfo(SYGameDataManager.Instance.CharacterInfo.getJobWithCharacterId(id));

		scrollUI.Clear();

		foreach(KeyValuePair<string,object> pair in jobInfo.skillDic)
		{
			// skillDic keys are parsed as unlock levels; a non-numeric key throws.
			int key = int.Parse(pair.Key.ToString());
			
			if(key <= jobInfo.jobLevel)
			{
				GameObject go = Define.Load("prefab/popup/Battle/ScrollItem/ItemButtonSkillInfo");

				scrollUI.AddDragItem(go);
										
				ItemButtonSkillInfo item = go.GetComponent<ItemButtonSkillInfo>();
				
				item.init(pair.Value.ToString());
			}
		}


		base.init ();
	}
	public override void OnCancelClick()
	{
		if( SYGameDataManager.Instance.GetMissionType () == SYGameDataManager.eMissionType.TutorialMission )
		{
			return;
		}

		base.OnCancelClick ();
	}
}
