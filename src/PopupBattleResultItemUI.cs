/*
 * A battle result popup for normal missions that reveals rewards a page of slots at a time and
 * counts up the gold total. InitInfo fills resultItemInfoList in order: equipment from "mail" then
 * "new", one entry per item unit, then points, then gold boxes. The base gold is the total reward
 * minus the box gold. SetItemUIInfo fills the slots starting at infoIndex, and ActionBoxOpen opens
 * them one by one. Each gold slot reports back through OnGlodReword, which raises boxGold, and
 * Update steps defGlod up toward it. A click skips the animation, moves to the next page, or
 * leaves once every entry has been shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupBattleResultItemUI : SYLayer_Popup 
{

	public Transform objInfo;

	public UILabel labelRewardGlod;
	
	public GameObject objTouch;

	public List<ItemRestlutSlot> restlutrSlotList = new List<ItemRestlutSlot>();
	
	private List<ResultItemInfo> resultItemInfoList = new List<ResultItemInfo>();

	/// <summary>
	/// boxGoldReward sums all gold boxes and rewardGold is the total gold. defGlod is the value on
	/// screen, boxGold is the target it counts toward, and skipGlod sums the gold boxes on the
	/// current page.
	/// </summary>
	private int boxGoldReward = 0;

	private int rewardGold = 0;

	private int boxGold = 0;

	private int defGlod = 0;

	private int skipGlod = 0;
	
	private float startTime;

	/// <summary>
	/// actionEndTime is the delay between opening one slot and the next, and a skip click sets it
	/// to 0; endTime is the tick length for the gold counter in Update.
	/// </summary>
	private float actionEndTime = 0.3f;

	private float endTime = 0.01f;

	private Dictionary<string,object> event_point;

	/// <summary>
	/// One entry per slot. Each constructor sets one of item, equipment, MS count or gold count,
	/// and SetItemUIInfo checks them in that order.
	/// </summary>
	public class ResultItemInfo
	{
		public ItemUIInfo itemInfo;
		
		public EquipUIInfo equipInfo;

		public int msCount = 0;

		public int goldCount = 0;

		public ResultItemInfo(string _id, int _count)
		{
			itemInfo = new ItemUIInfo(_id, _count);
		}

		public ResultItemInfo(EquipUIInfo _equipInfo)
		{
			equipInfo = _equipInfo;
		}

		/// <summary>
		/// Type 0 stores an MS point count; any other type stores a gold count.
		/// </summary>
		public ResultItemInfo(int _count, int _type)
		{
			if(_type == 0)
			{
				msCount = _count;
			}
			else
			{
				goldCount = _count;
			}
		}
	}
	
	private int infoIndex = 0;
	
	private bool touchOn = false;
	
	private bool infoOpen = false;

	public override void init ()
	{
		base.init ();

		// Only normal missions build the reward list; for other mission types the list stays empty
		// and no page is shown.
		if( SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.NormalMission )
		{
			InitInfo();
		}
	}
	
	private void InitInfo()
	{
		startTime = Time.time;
		
		objTouch.gameObject.SetActive(touchOn);

		rewardGold = SYDefine.convertObjectToInt(SYGameDataManager.Instance.getResult("gold_reward"));
		
		Dictionary<string,object> itemResult = SYDefine.convertObjectToDictionary(SYGameDataManager.Instance.getResult("reward_item_results"));
		
		Dictionary<string,object> equipResult = SYDefine.convertObjectToDictionary(SYGameDataManager.Instance.getResult("reward_equipment_results"));
		
		// Equipment results come in "mail" and "new" lists, and both are queued with mail first.
		ArrayList equipList1 = SYDefine.convertObjectToArray(equipResult, "mail");
		ArrayList equipList2 = SYDefine.convertObjectToArray(equipResult, "new");

		ArrayList arrEquips = SYDefine.convertObjectToArray(SYGameDataManager.Instance.getResult("reward_equipments"));

		SetEquipListInfo(equipList1);
		SetEquipListInfo(equipList2);

		ArrayList itemList = SYDefine.convertObjectToArray(SYGameDataManager.Instance.getResult("reward_items"));

		if(itemList != null)
		{//기본 아이템
			foreach(object obj in itemList)
			{
				Dictionary<string, object> itemInfo = (Dictionary<string,object>)obj;
				
				string id = itemInfo["item_id"].ToString();						
				
				int count = int.Parse(itemInfo["amount"].ToString());
				
				// An item with amount 3 becomes three entries of count 1, so each unit gets its
				// own slot.
				for(int i = 0; i < count; i ++)
				{
					resultItemInfoList.Add(new ResultItemInfo(id, 1));
				}
			}
		}

		ArrayList pointList = SYDefine.convertObjectToArray(SYGameDataManager.Instance.getResult("reward_points"));
		
		if(pointList != null)
		{
			foreach(object obj in pointList)
			{				
				resultItemInfoList.Add(new ResultItemInfo(int.Parse(obj.ToString()), 0));
			}
		}

		ArrayList glodList  = SYDefine.convertObjectToArray(SYGameDataManager.Instance.getResult("reward_golds"));

		if(glodList != null)
		{
			foreach(object obj in glodList)
			{
				int count = int.Parse( obj.ToString() );				
				
				resultItemInfoList.Add(new ResultItemInfo(count, 1));

				boxGoldReward += count;
			}
		}//기본 아이템

		// Example: a total of 500 with boxes of 100 and 50 gives boxGoldReward 150, so "x350" is
		// shown first; each gold slot later adds its box to boxGold.
		defGlod = rewardGold-boxGoldReward;
		
		boxGold = defGlod;
		
		// The "###,##0" format groups thousands, so 1234 shows as "1,234" and 0 shows as "0".
		labelRewardGlod.text = "x" + defGlod.ToString("###,##0");

		event_point =  (Dictionary<string, object>)SYGameDataManager.Instance.getResult("event_point");	//이벤트 미션인경우 포인트 정보

		SetItemUIInfo();		
	}
	
	/// <summary>
	/// Sets "amount" to "1" in place on each entry whose amount is above 1; the loop that follows
	/// does nothing.
	/// </summary>
	private void SetItemListInfo(ArrayList _itemList)
	{	
		if(_itemList != null)
		{
			foreach(object obj in _itemList)
			{
				Dictionary<string,object> itemInfoObj = SYDefine.convertObjectToDictionary(obj);
				
				int count = int.Parse(itemInfoObj["amount"].ToString());
								
				if(count > 1)
				{
					itemInfoObj["amount"] = "1";
				
					for(int i = 0; i < count; i ++)
					{
					}
				}
			}
		}
	}
	
	private void SetEquipListInfo(ArrayList _equipList)
	{
		if(_equipList != null)
		{
			foreach(object obj in _equipList)
			{
				Dictionary<string,object> equipInfoObj = SYDefine.convertObjectToDictionary(obj);
				
				EquipUIInfo equipInfo = new EquipUIInfo(equipInfoObj);

				resultItemInfoList.Add(new ResultItemInfo(equipInfo));
			}
		}
	}
	
	/// <summary>
	/// Each call fills one page: slots take consecutive entries from infoIndex, and slots past the
	/// end of the list are cleared. With 7 entries and 5 slots, the first call shows entries 0 to 4
	/// (infoIndex becomes 5), and the second shows 5 and 6 and clears 3 slots. Touch stays blocked
	/// until the opening sequence ends.
	/// </summary>
	private void SetItemUIInfo()
	{
		skipGlod = 0;
		actionEndTime = 0.3f;
		touchOn = false;
		
		objTouch.SetActive(touchOn);
		
		for(int i = 0; i < restlutrSlotList.Count; i ++)
		{
			if(resultItemInfoList.Count > infoIndex)
			{
				if(resultItemInfoList[infoIndex].itemInfo != null)
				{
					restlutrSlotList[i].SetItemInfo(resultItemInfoList[infoIndex].itemInfo);
					
					infoIndex ++;
				}
				else if(resultItemInfoList[infoIndex].equipInfo != null)
				{
					restlutrSlotList[i].SetItemInfo(resultItemInfoList[infoIndex].equipInfo);
					
					infoIndex ++;
				}
				else if(resultItemInfoList[infoIndex].msCount != 0)
				{
					restlutrSlotList[i].SetItemInfo(resultItemInfoList[infoIndex].msCount, 0,this.gameObject);
					
					infoIndex ++;
				}
				else if(resultItemInfoList[infoIndex].goldCount != 0)
				{
					// skipGlod collects this page's gold so that a skip click can show it at once.
					skipGlod+=resultItemInfoList[infoIndex].goldCount;

					restlutrSlotList[i].SetItemInfo(resultItemInfoList[infoIndex].goldCount, 1,this.gameObject);
					
					infoIndex ++;
				}
			}
			else
			{
				restlutrSlotList[i].init();
			}
		}
		
		// This checks the whole list rather than the entries left; with an empty list touch is
		// enabled at once.
		if(resultItemInfoList.Count > 0)
		{
			StartCoroutine(ActionBoxOpen());
		}
		else
		{
			touchOn = true;
			
			objTouch.SetActive(touchOn);
		}
	}
	
	/// <summary>
	/// Waits one second, starts slot 0, then starts each following slot after actionEndTime has
	/// passed; restlutrSlotList must hold at least one slot.
	/// </summary>
	protected IEnumerator ActionBoxOpen()
	{
		float startTime = Time.time;
		
		while(true)
		{
			float time = Time.time - startTime;
			
			if(time > 1)
			{
				break;
			}
			
			yield return null;
		}
		
		startTime = Time.time;
		
		int slotIndex = 0;
		
		restlutrSlotList[slotIndex].StartAction();
		
		while(true)
		{
			float time = Time.time - startTime;
			
			if(time > actionEndTime)
			{
				startTime = Time.time;
				
				slotIndex ++;
				
				// After the last slot starts, the loop waits one more actionEndTime before the
				// index runs past the end and touch is enabled.
				if(restlutrSlotList.Count > slotIndex)
				{
					restlutrSlotList[slotIndex].StartAction();
				}
				else
				{
					break;
				}
			}
			
			yield return null;
		}
		
		touchOn = true;
		
		objTouch.SetActive(touchOn);
	}
	
	/// <summary>
	/// infoOpen blocks clicks while objInfo scales over 0.3 s; the next page is then loaded.
	/// </summary>
	public IEnumerator ActionInfoOpen()
	{
		infoOpen = true;
		
		float startTime = Time.time;
		
		float endTime = 0.3f;

		actionEndTime = 0.3f;
		
		while(true)
		{
			float time = Time.time - startTime;

			Define_Action.Scale.Action(objInfo, time, endTime, Vector3.one, Vector3.zero);

			if(time > endTime)
			{
				infoOpen = false;
				
				break;
			}
			
			yield return null;
		}
		
		SetItemUIInfo();
	}
	
	/// <summary>
	/// The counter steps once per endTime, but at most once per frame because time is checked once
	/// per Update, so a 300-gold box takes at least 300 frames to count up.
	/// </summary>
	void Update()
	{
		float time = Time.time - startTime;
		
		if(time > endTime)
		{
			startTime = Time.time;

			// boxGold rises only through OnGlodReword, and counting stops when defGlod reaches it.
			if(boxGold > defGlod)
			{
				defGlod ++;
				
				labelRewardGlod.text = "x" + defGlod.ToString("###,##0");
			}
		}
	}
	
	/// <summary>
	/// Receives the SendMessage from ItemRestlutSlot when a gold box opens.
	/// </summary>
	private void OnGlodReword(int _glodReword)
	{
		boxGold += _glodReword;
	}
	
	private void OnClick()
	{
		if(infoOpen)
			return;
		
		if(touchOn)
		{
			// Shows the next page if entries remain. Otherwise it goes to the story for a
			// boss-clear story, to the event mission main for mission type 3, or to the world map.
			if(resultItemInfoList.Count > infoIndex)
			{
				SetItemUIInfo();
			}
			else
			{
				if(SYStoryLogicProcess.Instance.haveStory(SYStoryLogicProcess.eStoryShowType.ClearBoss))
				{
					SceneNext(Layer_Index.Story);
				}
				else if(SYGameLogicProcess.Instance.MissionType == 3)
				{
					SceneNext(Layer_Index.EventMissionMain);
				}
				else
				{
					SceneNext(Layer_Index.WoldMap);
				}
			}
		}
		else
		{
			// Skip: the shown gold jumps to the base amount plus this page's gold, and a zero slot
			// delay opens the remaining slots on successive frames; Update does not count further
			// until boxGold exceeds the new value.
			defGlod = rewardGold-boxGoldReward + skipGlod;

			actionEndTime = 0;
			
			labelRewardGlod.text = "x" + defGlod.ToString("###,##0");
		}
	}
}
