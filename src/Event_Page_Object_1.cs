/*
 * Shows one event banner page with its title, description, start and end dates, and a main image
 * fetched by URL, and opens the event mission screen when tapped. setData stores the event
 * dictionary for onBtnPage and asks the banner manager for the image, whose callback AddImage
 * applies it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Event_Page_Object_1 : SYLayer
{
	public UILabel m_labelTitle;
	public UILabel m_labelEventDate;
	public UILabel m_labelDesc;
	public UITexture m_textureMainImage;


	private Dictionary<string,object> m_dataEvent;



	public override void init ()
	{
		base.init ();
	}

	public void setData(Dictionary<string,object> data)
	{
		m_dataEvent = data;

		m_labelTitle.text = SYDefine.convertObjectToString(data, "name");
		m_labelDesc.text = SYDefine.convertObjectToString(data, "help_text");

		string start_date = SYDefine.convertObjectToString(data, "start_date");
		string end_date = SYDefine.convertObjectToString(data, "end_date");

		// The dates are split into ten fields, start then end, for the server text template. "00"
		// only pads to two digits, so the year keeps all of its digits.
		DateTime startDate = DateTime.Parse(start_date);
		DateTime endDate = DateTime.Parse(end_date);

		// yy-mm-dd 14:30 ~ yy-mm-dd 14:30
		m_labelEventDate.text = Define.GetSYServerText(14010, new List<string>
			{
				startDate.Year.ToString("00"),
				startDate.Month.ToString("00"),
				startDate.Day.ToString("00"),
				startDate.Hour.ToString("00"),
				startDate.Minute.ToString("00"),

				endDate.Year.ToString("00"),
				endDate.Month.ToString("00"),
				endDate.Day.ToString("00"),
				endDate.Hour.ToString("00"),
				endDate.Minute.ToString("00")
			});

		// 이벤트별 이미지만 따로 다운로드
		Dictionary<string,object> settingsData = (Dictionary<string,object>)SYGameInfoManager.Instance.getData("settings");

		string eventURL = SYDefine.convertObjectToString(settingsData, "event_image_url");
		string fileName = SYDefine.convertObjectToString(data, "page_image");
		string fileMD5 = SYDefine.convertObjectToString(data, "page_image_md5");
		// page_image is appended to the event_image_url setting after a slash, and page_image_md5
		// is passed along with it to the texture check.
		string fullURL = eventURL +"/"+ fileName;

		JHBannerManager.Instance.CheckTexture( fileName, fullURL, fileMD5, new JHBannerManager.LoadPictureCallback( AddImage ), null );
	}

	private void AddImage(Texture _texture)
	{
		m_textureMainImage.material = Define.SetTexture( _texture );
	}

	private void onBtnPage()
	{
		// The same event dictionary that was given to setData becomes the data of the pushed
		// layer.
		SYSceneManager.Instance.pushLayer(Layer_Index.EventMissionMain, m_dataEvent);
	}
}
