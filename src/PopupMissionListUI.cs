/*
 * Mission list popup with three modes chosen by the init data: daily missions, event missions for
 * one area, or the regular missions of an area. Each mode turns its source rows into dungeonInfo
 * records, sorts them by dungeon number from highest to lowest and adds one ItemMissionInfo entry
 * per record. Daily rows come from the SYGameInfoManager cache, or from the server when that cache
 * is empty; in that case the reply is cached under its command name for the next opening.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PopupMissionListUI : SYLayer_Popup
{

	public UILabel labelname;
	public UILabel labelmissionInfo;
	public UISprite spritesimbol;
	public ScrollUI scrillMission;
	
	/// <summary>
	/// Plain record for one mission row, built by the three loaders and read back when scroll
	/// entries are added.
	/// </summary>
	public class dungeonInfo
	{
		public int area;
		public string dungeonId;
		public string needDungeonId;
		public int dungeonNo;
		public string dungeonNmae;
		public string dungeonDescription;
		public string type;
		public int needAp;

        public int rewardPt;

		/// <summary>
		/// Leaves rewardPt at 0, which is what the daily and regular lists use.
		/// </summary>
		public dungeonInfo(int _area,string _dungeonId,string _needDungeonId,int _dungeonNo,string _dungeonNmae,string _dungeonDescription,int _needAp,string _type)
		{
			area = _area;
			dungeonId = _dungeonId;
			needDungeonId = _needDungeonId;
			dungeonNo = _dungeonNo;
			dungeonNmae = _dungeonNmae;
			dungeonDescription = _dungeonDescription;
			needAp = _needAp;
			type = _type;
            rewardPt = 0;
		}

	    public  dungeonInfo(int _area,string _dungeonId,string _needDungeonId,int _dungeonNo,string _dungeonNmae,string _dungeonDescription,int _needAp,string _type,int _rewardPt)
		{
			area = _area;
			dungeonId = _dungeonId;
			needDungeonId = _needDungeonId;
			dungeonNo = _dungeonNo;
			dungeonNmae = _dungeonNmae;
			dungeonDescription = _dungeonDescription;
			needAp = _needAp;
			type = _type;
            rewardPt = _rewardPt;
		}


	}
	
	/// <summary>
	/// The labels are hidden first and shown by whichever loader fills them, so while a daily
	/// request is pending the area name and description stay hidden.
	/// </summary>
	public override void init( Dictionary<string, object> _dic )
	{
        labelname.gameObject.SetActive(false);
        labelmissionInfo.gameObject.SetActive(false);
        // Daily wins over Event if both keys are present; with neither key, the dictionary itself
        // must hold area_no, name and description.
        if (_dic.ContainsKey("Daily"))
        {
            ArrayList dailyMissionInfo = (ArrayList)SYGameInfoManager.Instance.getData("mission_daily_list");

            if (dailyMissionInfo == null)
            {
                // The reply arrives later through result, which fills the list.
                request("mission_daily_list");
            }
            else
            {
                SetDailyMission(dailyMissionInfo);
            }

            spritesimbol.spriteName = "button_daily";
            spritesimbol.MakePixelPerfect();
        }
        else if (_dic.ContainsKey("Event")) {
            initEventMission((Dictionary<string, object>)_dic["areaInfo"]);
            spritesimbol.spriteName = "button_event";
            spritesimbol.MakePixelPerfect();
        }
        else
        {
            initMission(_dic);
        }

		// Runs after the content is set up; in the pending daily request case it runs before the
		// list exists.
		base.init();
	}

    /// <summary>
    /// Keeps only the event rows whose area_id text equals the area's, and takes the area number
    /// and reward points from each row.
    /// </summary>
    public void initEventMission(Dictionary<string, object> _areaInfo) {

        labelname.gameObject.SetActive(true);
        labelmissionInfo.gameObject.SetActive(true);

        string areaId = _areaInfo["area_id"].ToString();
        string areaName = _areaInfo["name"].ToString();
        labelname.text = _areaInfo["name"].ToString();
        labelmissionInfo.text = _areaInfo["description"].ToString();

        List<dungeonInfo> listInfo = new List<dungeonInfo>();
        ArrayList eventMission = (ArrayList)SYGameInfoManager.Instance.getData("mission_event_list");
        foreach (Dictionary<string, object> _dic in eventMission) {
            string aId = _dic["area_id"].ToString();
            if (aId.Equals(areaId)) {
                
                string _dungeonId = _dic["dungeon_id"].ToString();
                int _dungeon = int.Parse(_dic["dungeon_no"].ToString());
                string _dungeonNmae = _dic["dungeon_name"].ToString();
                int _needAp = int.Parse(_dic["need_ap"].ToString());
                string _needDungeonId = _dic["need_dungeon_id"].ToString();
                string _type = _dic["type"].ToString();
                // event_reward_point_value must parse as an int, or int.Parse throws and no list
                // is built.
                int _rewardPt = int.Parse(_dic["event_reward_point_value"].ToString());
                listInfo.Add(new dungeonInfo(int.Parse(_dic["area_no"].ToString()), _dungeonId, _needDungeonId, _dungeon, _dungeonNmae, null, _needAp, _type,_rewardPt));
            }
        }
        listInfo.Sort(Srot);

        scrillMission.Clear();
        for (int i = 0; i < listInfo.Count; i++)
        {
            AddScrollItem(listInfo[i].area,areaName,listInfo[i].dungeonId, listInfo[i].dungeonNo, listInfo[i].dungeonNmae, listInfo[i].needAp, listInfo[i].type, listInfo[i].needDungeonId,listInfo[i].rewardPt);
        }
    }

    private void request(string _command)
    {
        WebObject webObject = new WebObject();
        webObject.WebEvent += result;
        webObject.setParam("command", _command);
        WebConnector.Instance.request(webObject);
    }

    /// <summary>
    /// On an OK state the info array is cached under the command name the server echoes, so a
    /// mission_daily_list reply becomes the cache that init checks next time.
    /// </summary>
    public void result( Dictionary<string,object> result )
    {
		int state = int.Parse((string)result["state"]);
		
		if(state == (int)SYDefine.eRESULT.OK)
		{
			ArrayList missionList = SYDefine.convertObjectToArray(result,"info");
			string command = result["command"].ToString();
			SYGameInfoManager.Instance.setData(command,missionList);
            SetDailyMission(missionList);
		}
    }

    /// <summary>
    /// area starts at -1 as a not-yet-set marker; the first row with a non-negative area_no fixes
    /// the header, which normally comes from the first row. With an empty list the labels are shown
    /// blank and the scroll is left empty.
    /// </summary>
    private void SetDailyMission(ArrayList _objList)
    {
        List<dungeonInfo> listInfo = new List<dungeonInfo>();
        int area = -1;
        string areaName = string.Empty;
        string areaDescription = string.Empty;
        foreach (object _obj in _objList)
        {
            Dictionary<string, object> _dic = (Dictionary<string, object>)_obj;

            if (area < 0)
            {
                area = int.Parse(_dic["area_no"].ToString());
                areaName = _dic["name"].ToString();
                areaDescription = _dic["description"].ToString();
            }

            string _dungeonId = _dic["dungeon_id"].ToString();
            int _dungeon = int.Parse(_dic["dungeon_no"].ToString());
            string _dungeonNmae = _dic["dungeon_name"].ToString();
            int _needAp = int.Parse(_dic["need_ap"].ToString());
            string _needDungeonId = _dic["need_dungeon_id"].ToString();
            string _type = _dic["type"].ToString();
            listInfo.Add(new dungeonInfo(int.Parse(_dic["area_no"].ToString()),_dungeonId,_needDungeonId,_dungeon,_dungeonNmae,null,_needAp,_type));
        }

        listInfo.Sort(Srot);

        labelname.gameObject.SetActive(true);
        labelmissionInfo.gameObject.SetActive(true);
        labelname.text = areaName;
        labelmissionInfo.text = areaDescription;
        scrillMission.Clear();
        for(int i= 0 ; i < listInfo.Count; i++ )
        {
            AddScrollItem(listInfo[i].area,areaName, listInfo[i].dungeonId, listInfo[i].dungeonNo, listInfo[i].dungeonNmae, listInfo[i].needAp, listInfo[i].type,listInfo[i].needDungeonId);
        }
    }

    /// <summary>
    /// Filters the full mission list to this area and drops each row that has a prerequisite
    /// dungeon for which checkOpenMission returns false.
    /// </summary>
    private void initMission(Dictionary<string,object> _dic)
    {
        int area = int.Parse(_dic["area_no"].ToString());
        string areaName = _dic["name"].ToString();
        string areaDescription = _dic["description"].ToString();
        scrillMission.Clear();

        List<dungeonInfo> listInfo = new List<dungeonInfo>();
        ArrayList missionList = SYGameInfoManager.Instance.GetMissionUIInfo();
        // The area number is zero-padded to two digits: area 3 gives MAP_ICON10003 and area 12
        // gives MAP_ICON10012.
        spritesimbol.spriteName = "MAP_ICON100" + area.ToString("00");

        foreach (object _dicData in missionList)
        {
            Dictionary<string, object> _info = (Dictionary<string, object>)_dicData;
            if (area == int.Parse(_info["area_no"].ToString()))
            {

                string _dungeonId = _info["dungeon_id"].ToString();
                int _dungeon = int.Parse(_info["dungeon_no"].ToString());
                string _dungeonNmae = _info["dungeon_name"].ToString();
                int _needAp = int.Parse(_info["need_ap"].ToString());
                string _needDungeonId = _info["need_dungeon_id"].ToString();
                string _type = _info["type"].ToString();

                bool _check = true;

                // Rows with no prerequisite are always listed; otherwise type must parse as an int
                // for the check.
                if (_needDungeonId != null && _needDungeonId.Length > 0)
                {
                    _check = SYGameDataManager.Instance.checkOpenMission(int.Parse(_type), _needDungeonId);
                }
                
                if (_check)
                {
                    listInfo.Add(new dungeonInfo(area, _dungeonId, _needDungeonId, _dungeon, _dungeonNmae, null, _needAp, _type));
                }
            }
        }

        listInfo.Sort(Srot);

        labelname.gameObject.SetActive(true);
        labelmissionInfo.gameObject.SetActive(true);
        labelname.text = areaName;
        labelmissionInfo.text = areaDescription;
        for(int i =0 ; i < listInfo.Count; i++ )
        {
            AddScrollItem(area,areaName, listInfo[i].dungeonId, listInfo[i].dungeonNo, listInfo[i].dungeonNmae, listInfo[i].needAp, listInfo[i].type,listInfo[i].needDungeonId);
        }
    }

    
    /// <summary>
    /// Orders by dungeon number, highest first: numbers 1, 3, 2 come out as 3, 2, 1. Equal numbers
    /// compare as 0, and List.Sort does not keep their input order.
    /// </summary>
    private int Srot(dungeonInfo _dungeonInfo1, dungeonInfo _dungeonInfo2)
    {
        
        int orderResult = _dungeonInfo1.dungeonNo.CompareTo(_dungeonInfo2.dungeonNo);
		
		if(orderResult != 0)
		{
			return -orderResult;
		}

		return 0;
    }

    /// <summary>
    /// Loads a fresh ItemMissionInfo instance per call and passes 0 reward points; the overload
    /// below forwards the event reward instead.
    /// </summary>
    private void AddScrollItem(int _area,string _areaName, string _dungeonId, int _dungeon, string _dungeonNmae, int _needAp, string _type,string _needDungeonId)
    {
        GameObject objectButton = SYResourceManager.loadAssetResourcesGameObject("popup", "ItemMissionInfo");

        scrillMission.AddDragItem(objectButton);
        ItemMissionInfo _item = objectButton.GetComponent<ItemMissionInfo>();
        _item.SetMissionInfo(_area,_areaName,_dungeonId, _dungeon, _dungeonNmae, _needAp, _type,_needDungeonId,0);
    }

    private void AddScrollItem(int _area, string _areaName, string _dungeonId, int _dungeon, string _dungeonNmae, int _needAp, string _type, string _needDungeonId,int _rewardPt)
    {
        GameObject objectButton = SYResourceManager.loadAssetResourcesGameObject("popup", "ItemMissionInfo");

        scrillMission.AddDragItem(objectButton);
        ItemMissionInfo _item = objectButton.GetComponent<ItemMissionInfo>();
        _item.SetMissionInfo(_area, _areaName, _dungeonId, _dungeon, _dungeonNmae, _needAp, _type, _needDungeonId, _rewardPt);
    }
}
