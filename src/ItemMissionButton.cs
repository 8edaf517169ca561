/*
 * A scroll-map button for one mission area. init fills the label and its sliced backing sprite
 * from an AreaInfo, and it locks the button when the area is null or not open. When the area is
 * flagged as a new dungeon, init also builds a notice icon from the backing sprite's atlas, and
 * Update then loops a squash-and-stretch on that icon. A click on an unlocked button stores the
 * area id on SYGameLogicProcess and opens the mission list popup with the area's number, name and
 * description.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemMissionButton : ScrollMapItem_ScaleButton 
{
	public UISprite spriteIcon;
	public UILabel labelText;		// labelText : 라벨
	public UISprite spriteTextBase;	// spriteTextBase : 배경이미지.
	public UISprite spriteNoticeicon;
	
	private AreaInfo areaInfo;
	private float startTime;
	/// <summary>
	/// Length in seconds of each phase of the notice icon animation.
	/// </summary>
	private float endTime = 0.2f;
	/// <summary>
	/// The two-argument constructor leaves z at 0; each vector squashes one axis while stretching
	/// the other.
	/// </summary>
	private Vector3 scaleY = new Vector3(0.7f,1.3f); 
	private Vector3 scaleX = new Vector3(1.3f,0.7f); 
	/// <summary>
	/// Animation phase, cycling 1 to 5; phase 5 matches no branch in Update and so acts as a 0.2 s
	/// pause before phase 1.
	/// </summary>
	private int action = 1;
	
	/// <summary>
	/// label, 배경이미지 정보 초기화 처리
	/// </summary>
	/// <param name='_areaInfo'>
	/// _area info.
	/// </param>
	public void init(AreaInfo _areaInfo)
	{
		areaInfo = _areaInfo;
		if (areaInfo != null)
		{
			// 라벨과 배경이미지의 정보를 세팅해줌.
			labelText.gameObject.SetActive(true);
			spriteTextBase.gameObject.SetActive(true);			
			
			labelText.text = areaInfo.areaName;
			labelText.pivot = UIWidget.Pivot.Top;
			spriteTextBase.pivot = UIWidget.Pivot.Top;
			spriteTextBase.type = UISprite.Type.Sliced;
			// The backing sprite is the label width plus 15 pixels of padding, so a 100-wide label
			// gets a 115-wide sprite of the same height.
			spriteTextBase.SetDimensions(labelText.width + 15, labelText.height);
			
			
			//	_areaInfo.GetOpen() : 일일미션 해금의 정보 true, false
			disable = !areaInfo.GetOpen();
			
			if (_areaInfo.newDungeon)
			{
				startTime = Time.time;
				GameObject noticeicon = new GameObject();
				noticeicon.transform.parent = transform;
				spriteNoticeicon = noticeicon.AddComponent<UISprite>();
				spriteNoticeicon.atlas = spriteTextBase.atlas;
				spriteNoticeicon.spriteName = "noticeicon_l";
				spriteNoticeicon.MakePixelPerfect();
				spriteNoticeicon.pivot = UIWidget.Pivot.TopRight;
				spriteNoticeicon.depth = spriteTextBase.depth;
				
				// Half the collider size is used as the offset from the button's local origin,
				// placing the icon toward its top-right corner.
				float parX = gameObject.GetComponent<BoxCollider>().size.x/2;
				float parY = gameObject.GetComponent<BoxCollider>().size.y/2;
				
				noticeicon.transform.localPosition = new Vector3(parX, parY);
				spriteNoticeicon.pivot = UIWidget.Pivot.Center;
			}
		}
		else
		{
			spriteTextBase.gameObject.SetActive(false);
			labelText.gameObject.SetActive(false);
			
			disable = true;
		}
	}
	
	/// <summary>
	/// 클릭시 미션 리스트 팝업으로 이동.
	/// </summary>
	public override void OnScrollItemClick()
	{
		// Returning before the base call means a locked button plays no click sound.
		if(disable) return;
		
		base.OnScrollItemClick();

		if(areaInfo == null) return;
		
		SYGameLogicProcess.Instance.AreaNO = areaInfo.areaID;
		
		Dictionary<string, object> dataInfo = new Dictionary<string, object>();
        dataInfo.Add("area_no", areaInfo.areaID);
        dataInfo.Add("name", areaInfo.areaName);
        dataInfo.Add("description", areaInfo.description);
		
		SYPopupManager.Instance.pushPopup(Popup_Index.Mission_List, dataInfo);
	}
	
	/// <summary>
	/// areaInfo is read here every frame; nothing runs while it is null.
	/// </summary>
	private void Update()
	{
		if (areaInfo != null && areaInfo.newDungeon)
		{
			float time = Time.time - startTime;
			
			if (action == 1)
			{
				if (Define_Action.Scale.Action(spriteNoticeicon.transform, time, endTime, scaleX, Vector3.one))
				{
				}
			}
			else if (action == 2)
			{
				if (Define_Action.Scale.Action(spriteNoticeicon.transform, time, endTime, Vector3.one, scaleX))
				{
				}
			}
			else if (action == 3)
			{
				if (Define_Action.Scale.Action(spriteNoticeicon.transform, time, endTime, scaleY, Vector3.one))
				{
				}
			}
			else if (action == 4)
			{
				if (Define_Action.Scale.Action(spriteNoticeicon.transform, time, endTime, Vector3.one, scaleY))
				{
				}
			}
			
			if (time > endTime)
			{
				startTime = Time.time;
				action = (action+1)>5 ? 1 : action + 1;
			}			
		}
	}
}
