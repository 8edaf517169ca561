/*
 * Shows one event mission's screen. It builds a list of time windows for the current event, picks
 * the window that is running now or the next one to come, and switches between an open view and a
 * closed view. The open view has a countdown to closing and a scroll list of event dungeons; the
 * closed view has a countdown to opening. Update calls updateDate every frame. updateDate calls
 * updateScreen when a window boundary passes, and updateScreen picks the window again through
 * getFirstEvent. init must run first, because it fills the schedule list and sets up the scroll
 * area.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Event_Main_1 : SYLayer {
	public ScrollableAreaUIInfo m_scrollUI;
	
	public UILabel m_labelTitle;
	public UILabel m_labelOpenTime;
	public UILabel m_labelCloseTime;
	public UILabel m_labelCloseMsg;
	
	public GameObject m_objectOpen;
	public GameObject m_objectClose;
	
	/// <summary>
	/// Kept in step with which of m_objectOpen and m_objectClose is active, because setOpen returns
	/// early when the requested state equals this flag.
	/// </summary>
	bool m_IsOpen = true;
	
	Dictionary<string, object> m_dataEvent;
	string m_EventID;
	public class EventDateInfo
	{
		System.DateTime m_startTime;
		System.DateTime m_endTime;
		string m_areaID;
		
		public EventDateInfo(System.DateTime startTime, System.DateTime endTime, string areaID)
		{
			m_startTime = startTime;
			m_endTime = endTime;
			m_areaID = areaID;
		}
		public System.DateTime StartTime{
			get {
				return m_startTime;
			}
		}
		
		public System.DateTime EndTime{
			get {
				return m_endTime;
			}
		}
		
		public string AreaID{
			get {
				return m_areaID;
			}
		}
	}
	
	/// <summary>
	/// The window being counted down. Null means no window is running or upcoming, and updateDate
	/// then shows fixed texts.
	/// </summary>
	EventDateInfo m_nowEventInfo;
	/// <summary>
	/// Filled by init and sorted by StartTime. init appends to it and does not clear it.
	/// </summary>
	List<EventDateInfo> m_listAllschedule = new List<EventDateInfo>();
	
	void Update()
	{
		updateDate();
	}
	
	public override void init ()
	{
		base.init ();
		
		Dictionary<string, object> dic = SYSceneManager.Instance.getHistoryData (Layer_Index.EventMissionMain);
		
		// With no stored data for this layer, the layer is popped instead of being initialized.
		if (dic == null) {
			SYSceneManager.Instance.popLayer ();
		}
		else {
			int reward_EP = SYGameDataManager.Instance.TakeEventPoint;
			// Event points taken since the last visit are announced once, formatted with "N0" (for
			// example 12345 becomes "12,345" in a culture that uses commas).
			if (reward_EP > 0) {
				Dictionary<string, object> dic_eff = new Dictionary<string, object>();
				dic_eff.Add("text", Define.GetSYServerText (14215, reward_EP.ToString ("N0")));
				SYEffectManager.Instance.pushEffect(Effect_Index.EffectCommonMessage, dic_eff);
			}
			
			this.init (dic);
		}
	}
	
	public override void init (Dictionary<string, object> _dic)
	{
		base.init (_dic);
		
		m_dataEvent = _dic;
		
		// default : open
		m_IsOpen = true;
		m_objectOpen.SetActive(true);
		m_objectClose.SetActive(false);
		
		
		// 현재시간
		System.DateTime nowDate = SYDefine.getNowDateByLanguage();
		
		m_EventID = SYDefine.convertObjectToString(m_dataEvent, "id");

		// 이벤트 전체 스케쥴 만들기
		ArrayList al_sche_list = (ArrayList)SYGameInfoManager.Instance.getData("event_mission_schedule_list");
		// Each schedule entry carries an event id. Only entries matching this event's id produce
		// windows.
		foreach(Dictionary<string,object> dic in al_sche_list)
		{
			string event_id = SYDefine.convertObjectToString(dic, "id");
			
			// id가 다르면
			if(m_EventID.Equals(event_id) == false)
			{
				continue;
			}
			
			string area_id = SYDefine.convertObjectToString(dic, "area_id");
			string openStr = SYDefine.convertObjectToString(dic, "open_date");
			string closeStr = SYDefine.convertObjectToString(dic, "close_date");

			// DateTime.Parse uses the current culture and throws if the server string cannot be
			// parsed.
			System.DateTime openDate = System.DateTime.Parse(openStr);
			System.DateTime closeDate = System.DateTime.Parse(closeStr);

			string openTimeStr = SYDefine.convertObjectToString(dic, "open_time");
			string closeTimeStr = SYDefine.convertObjectToString(dic, "close_time");
		
			// 시간이 0분 0초부터 까지 이면
			if(openTimeStr.Equals("00:00:00") && (closeTimeStr.Equals("23:59:59") || closeTimeStr.Equals("24:00:00")))
			{
				m_listAllschedule.Add(new EventDateInfo(openDate, closeDate, area_id));
				continue;
			}
			
			System.TimeSpan ts  = closeDate.Subtract(openDate);
			// 날짜 Open Time ~ Close Time 으로 일수 만큼 스케쥴 만들기
			for(int i=0;i<=ts.TotalDays;i++)
			{
				// Only the date part of openDate is kept. The daily time strings are appended, and
				// each result is shifted by i days.
				string strNow  = openDate.Year+"-"+openDate.Month+"-"+openDate.Day+" ";
				
				System.DateTime tempOpenTime = System.DateTime.Parse(strNow+openTimeStr);
				System.DateTime openDateEach = tempOpenTime.AddDays(i);
				
				System.DateTime tempCloseTime = System.DateTime.Parse(strNow+closeTimeStr);
				System.DateTime closeDateEach = tempCloseTime.AddDays(i);
				
				// A close time earlier than the open time means the window crosses midnight. For
				// example, open_time 22:00:00 with close_time 02:00:00 closes at 02:00 the next
				// day.
				if(openDateEach > closeDateEach)
				{
					closeDateEach = closeDateEach.AddDays(1);
				}
				
				// 클로즈 시간이 이벤트 오픈일보다 작으면 skip
				if(closeDateEach < openDate)
				{
					continue;
				}
				
				// 오픈 시간이 이벤트 종료일보다 크면 skip
				if(openDateEach > closeDate)
				{
					continue;
				}

				// 클로즈 시간이 이벤트 종료일보다 크면 클로즈 시간을 이벤트 종료 날짜로 수정
				if(closeDateEach > closeDate)
				{
					closeDateEach = closeDate;
				}
				
				// 오픈시간이 이벤트 오픈일보다 작으면 오픈 시간을 이벤트 오픈 날짜로 수정
				if(openDateEach < openDate)
				{
					openDateEach = openDate;
				}
				
				m_listAllschedule.Add(new EventDateInfo(openDateEach,closeDateEach, area_id));
			}
		}
		
		// 정렬하기
		m_listAllschedule.Sort((EventDateInfo a, EventDateInfo b) => 
		                       {
			return a.StartTime.CompareTo(b.StartTime);
		});
		
		// 타이틀 표시 (이벤트 이름)
		m_labelTitle.text = SYDefine.convertObjectToString(m_dataEvent, "name");
		
		
		// 보여진 전체 이벤트 날짜 
		string openDateStr = SYDefine.convertObjectToString(m_dataEvent, "start_date");
		string closeDateStr = SYDefine.convertObjectToString(m_dataEvent, "end_date");

		// api 스크롤 세팅
		m_scrollUI.init ("ui_event", "Event_Main_Item_2");
		
		// updateScreen picks the window first, so updateDate then counts down against it.
		updateScreen();
		updateDate();
	}
	
	void loadMissionList()
	{
		if (m_nowEventInfo == null) {
			return;
		}
		
		// Only dungeons of type 3 from the current window's area are listed. The rows receive this
		// object as their target.
		List<object> listEvents = new List<object>();
		
		// 던젼 정보 얻어오기 
		List<Dictionary<string, object>> dunList = SYGameInfoManager.Instance.getListByMissionID (m_nowEventInfo.AreaID);
		
		foreach (Dictionary<string,object> eachItem in dunList)
		{
			int dun_type = SYDefine.convertObjectToInt (eachItem, "type");
			
			// 1 : Normal 2: Expert 3 :Event
			if (dun_type != 3) {
				continue;
			}

			listEvents.Add(eachItem);
		}

		m_scrollUI.ResetScrollInfo(listEvents,this.gameObject);
	}
	/// <summary>
	/// The first pass returns a window that contains now, with both ends inclusive. If none does,
	/// any window that has not ended must start after now, so the second pass returns the earliest
	/// future window. It returns null when every window has ended.
	/// </summary>
	EventDateInfo getFirstEvent()
	{
		System.DateTime nowDate = SYDefine.getNowDateByLanguage();
		
		// OpenDateTime 이 가까운쪽
		foreach(EventDateInfo eDate in m_listAllschedule)
		{
			if(eDate.StartTime <= nowDate && eDate.EndTime >= nowDate)
			{
				return eDate;
			}
		}
		
		foreach(EventDateInfo eDate in m_listAllschedule)
		{
			if(eDate.EndTime < nowDate)
			{
				continue;
			}
			return eDate;
		}
		
		return null;
	}
	
	void updateDate()
	{
		if(m_nowEventInfo == null)
		{
			this.m_labelCloseTime.text = Define.GetSYServerText(14212);
			this.m_labelCloseMsg.text = Define.GetSYServerText(14245);
			return;
		}
		
		System.DateTime nowDate = SYDefine.getNowDateByLanguage();
		
		if(m_IsOpen)
		{
			// Once the window's end is reached, updateScreen moves on to the next window or to the
			// closed view.
			System.TimeSpan ts_close = m_nowEventInfo.EndTime - nowDate;
			if(ts_close.TotalSeconds <= 0)
			{
				updateScreen();
				return;
			}
			// Hours use Floor(TotalHours), so spans over a day are not wrapped. For example, 1 day
			// 3h 5m 9s shows as 27, 05, 09.
			this.m_labelOpenTime.text = Define.GetSYServerText (14216, new List<string>(){System.Math.Floor(ts_close.TotalHours).ToString("00"), ts_close.Minutes.ToString("00"), ts_close.Seconds.ToString("00")});
		}
		else
		{
			System.TimeSpan ts_open = m_nowEventInfo.StartTime - nowDate;
			if(ts_open.TotalSeconds <= 0)
			{
				updateScreen();
				// The label is set to zeros because the return skips the normal countdown text for
				// this frame.
				this.m_labelCloseTime.text = Define.GetSYServerText(14227, new List<string>(){"00", "00", "00"});
				return;
			}
			this.m_labelCloseTime.text = Define.GetSYServerText (14227, new List<string>(){System.Math.Floor(ts_open.TotalHours).ToString("00"), ts_open.Minutes.ToString("00"), ts_open.Seconds.ToString("00")});
		}
	}
	
	void updateScreen()
	{
		m_nowEventInfo = getFirstEvent();
		
		if(m_nowEventInfo == null)
		{
			// 더이상 이벤트 없슴.
			setOpen(false);
			return;
		}
		
		System.DateTime nowDate = SYDefine.getNowDateByLanguage();
		
		if(m_nowEventInfo.StartTime <= nowDate && m_nowEventInfo.EndTime >= nowDate)
		{
			setOpen(true);
		}
		else
		{
			setOpen(false);
		}
		
		if (m_IsOpen) {
			loadMissionList ();
		}
	}
	
	void setOpen(bool isOpen)
	{
		// A repeated state skips the SetActive calls.
		if(m_IsOpen == isOpen)
		{
			return;
		}
		
		m_IsOpen = isOpen;
		
		if(m_IsOpen)
		{
			m_objectOpen.SetActive(true);
			m_objectClose.SetActive(false);
		}
		else
		{
			m_objectClose.SetActive(true);
			m_objectOpen.SetActive(false);
		}
	}
	
	void onBtnShop()
	{
		string gp_shop_url = SYDefine.convertObjectToString(m_dataEvent, "gp_shop");
		string ep_shop_url = SYDefine.convertObjectToString(m_dataEvent, "ep_shop");
		string ap_reward_url = SYDefine.convertObjectToString(m_dataEvent, "ap_reward");
		string rank_reward_url = SYDefine.convertObjectToString(m_dataEvent, "rank_reward");

		// The shop layer opens only if at least one of the four link fields is non-empty;
		// otherwise a message is shown.
		if(gp_shop_url.Length == 0 && ep_shop_url.Length == 0 && ap_reward_url.Length == 0 && rank_reward_url.Length == 0)
		{
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("text", Define.GetSYServerText(14012));	// CMS에 링크정보가 없습니다.
			SYEffectManager.Instance.pushEffect(Effect_Index.EffectCommonMessage, dic);		
		}
		else
		{
			SYSceneManager.Instance.pushLayer(Layer_Index.EventMissionShop, m_dataEvent);
		}
	}
	
	void onBtnHelp()
	{
		string strUrl = SYDefine.convertObjectToString(m_dataEvent, "help_url");
		
		// The converted URL is passed to the web popup under the "webPath" key.
		strUrl = SYDefine.convertStringURL(strUrl);

		Dictionary<string,object> dic = new Dictionary<string,object>();

		dic.Add("webPath", strUrl);

		GameObject popup = SYPopupManager.Instance.pushPopup (Popup_Index.PopupWeb, dic);
	}
}
