/*
 * Shows one event banner in a scroll list. SetBanner reads the banner's settings, requests each
 * image through the banner manager using the shared banner base URL, and decides from the
 * timestamps whether the event is still open. Loaded images arrive through AddImage, and Update
 * rotates them. A click on a closed event shows a message; a click on an open event opens the
 * campaign popup with arg1 and the first secondary image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemSerialBanner : ScrollUIItem_ScaleButton
{
	public UITexture texture;
	private List<Texture> imageList = new List<Texture>();
	/// <summary>
	/// Seconds each banner image stays on screen before Update moves to the next one.
	/// </summary>
	private float endTime = 5f;
	private float startTime;
	public UILabel labelEventTime;

	private string clickEvent;
	private string note;
	private string note2;
	private string url;
	private int scene;
	private int popup;

	private List<Texture> imageList2;
	private string arg1;
	
	/// <summary>
	/// Stays true unless an end timestamp is present and has already passed.
	/// </summary>
	private bool open = true;
	public void init(ScrollUIItem _parentScrollUI)
	{
		parentScrollUI = _parentScrollUI;
	}

	public void SetBanner(Dictionary<string, object> dic)
	{	
		clickEvent = SYDefine.convertObjectToString(dic, "click_event");
		note = SYDefine.convertObjectToString(dic, "note");
		note = SYDefine.convertStringNewLine(note);
		note2 = SYDefine.convertObjectToString(dic, "note2");
		note2 = SYDefine.convertStringNewLine(note2);
		url = SYDefine.convertObjectToString(dic, "url");
		url = SYDefine.convertStringURL(url);
		if (clickEvent.Equals("popup"))
		{	
			popup = SYDefine.convertObjectToInt(dic, "popup");
		}
		else if(clickEvent.Equals("scene"))
		{
			scene = SYDefine.convertObjectToInt(dic, "scene");
		}
		
		
		var settingsInfo = (Dictionary<string, object>)SYGameInfoManager.Instance.getData("settings");
		string banner_url = SYDefine.convertStringURL(SYDefine.convertObjectToString(settingsInfo, "banner_url"));
		var banner_list = SYDefine.convertObjectToArray(dic, "image1");
		
		// Each entry in image1 is a file name appended to the banner base URL. Textures are added
		// in the order they finish loading, which may differ from the list order.
		foreach (object _object in banner_list)
		{
			string url = banner_url + "/" + _object.ToString();
			JHBannerManager.Instance.CheckTexture(_object.ToString(), url, AddImage, null);
		}
		
		if (dic.ContainsKey("image2"))
		{
			banner_list = SYDefine.convertObjectToArray(dic, "image2");
			imageList2 = new List<Texture>();
			foreach (object _object in banner_list)
			{
				string url = banner_url + "/" + _object.ToString();
				JHBannerManager.Instance.CheckTexture(_object.ToString(), url, AddImage2, null);
			}
		}

		// This indexer throws if the banner data has no arg1 key.
		arg1 = dic["arg1"].ToString();

		string start_date = SYDefine.convertObjectToString(dic, "start_date");
		string end_date = SYDefine.convertObjectToString(dic, "end_date");

		// With both timestamps present, the current time is shifted by the server sync value and
		// compared with the end time. A past end time closes the event and shows the closed text
		// instead of the date range.
		if (dic.ContainsKey("start_date_timestamp") && dic.ContainsKey("end_date_timestamp"))
		{
			int end_date_timestamp = SYDefine.convertObjectToInt(dic, "end_date_timestamp");
			System.DateTime curTime = DefineTime.Timestamp2DateTime(DefineTime.GetTimestamp() - (int)SYGameDataManager.Instance.get_Server_SyncTime);
			System.DateTime endTime = DefineTime.Timestamp2DateTime(end_date_timestamp);

			if (curTime < endTime)
			{
				open = true;
				labelEventTime.text = Define.GetSYServerText(54216, start_date) + "~" + Define.GetSYServerText(54217, end_date);
			}
			else
			{
				open = false;
				labelEventTime.text = Define.GetSYServerText(54215);
			}

		}
		else if (dic.ContainsKey("start_date_timestamp"))
		{
			labelEventTime.text = Define.GetSYServerText(54216, start_date);
		}
		else if (dic.ContainsKey("end_date_timestamp"))
		{
			int end_date_timestamp = SYDefine.convertObjectToInt(dic, "end_date_timestamp");
			System.DateTime curTime =System.DateTime.Now;
			System.DateTime endTime = DefineTime.Timestamp2DateTime(end_date_timestamp);
			if (curTime < endTime)
			{
				open = true;
				labelEventTime.text = Define.GetSYServerText(54216, start_date) + "~" + Define.GetSYServerText(54217, end_date);
			}
			else
			{
				open = false;
				labelEventTime.text = Define.GetSYServerText(54215);
			}
			labelEventTime.text = Define.GetSYServerText(54217, end_date);
		}
		else
		{
			labelEventTime.text = Define.GetSYServerText(54218);
		}
	}

	/// <summary>
	/// The first texture to arrive is shown immediately. Each later arrival restarts the rotation
	/// timer, so the next switch happens a full interval after the newest load.
	/// </summary>
	void AddImage(Texture _texture)
	{
		imageList.Add(_texture);
		if (imageList.Count == 1)
		{
			texture.material = Define.SetTexture(_texture);
		}
		else if (imageList.Count > 1)
		{
			startTime = Time.time;
		}
	}

	void AddImage2(Texture _texture)
	{
		imageList2.Add(_texture);
	}

	Dictionary<string, object> GetBannerInfo(string _position)
	{
		var banner_list = (ArrayList)SYGameInfoManager.Instance.getData("banner_list");
		foreach (Dictionary<string, object> _object in banner_list)
		{
			string position = _object["position"].ToString();
			if (position.Equals(_position))
			{
				return _object;
			}
		}
		return null; 
	}
	
	// Update is called once per frame
	void Update()
	{
		// Rotation uses the inherited index field. With 3 images, every 5 seconds it steps 0, 1, 2
		// and then wraps to 0.
		if (imageList.Count > 1)
		{
			float time = Time.time - startTime;
			if (time > endTime)
			{
				startTime = Time.time;
				index = ((index + 1) < imageList.Count) ? index + 1 : 0;
				texture.material = Define.SetTexture(imageList[index]);
			}
		}
	}
	public override void OnScrollItemClick()
	{
		
		
		if (!open)
		{
			Dictionary<string, object> _info2 = new Dictionary<string, object>();
			_info2.Add("text", Define.GetSYServerText(54215));	
			SYEffectManager.Instance.pushEffect(Effect_Index.EffectCommonMessage, _info2);
			return;
		}

		Dictionary<string, object> _info = new Dictionary<string, object>();
		_info.Add("arg1", arg1);
		// The popup takes only the first image2 texture, or none while none has loaded.
		_info.Add("imageList2", imageList2 != null && imageList2.Count > 0 ? imageList2[0] : null);
		SYPopupManager.Instance.pushPopup(Popup_Index.Etc_Campeign, _info);
	}
}
