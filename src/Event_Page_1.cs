/*
 * Builds a horizontally paged banner carousel of event missions and slides between the pages with
 * arrow buttons. init takes event_mission_list, drops the entries outside their display window,
 * sorts the rest, and creates one page per entry laid out pageSize apart. Each arrow press goes
 * through setScrollMove, which places the current and target pages before a coroutine slides the
 * container one page width. m_IsScroll blocks new presses until the slide ends, and the page index
 * wraps around at both ends.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Event_Page_1 : SYLayer
{
	/// <summary>
	/// Width of one page in local units; both the initial layout and every slide step use it.
	/// </summary>
	private const int pageSize = 814;

	public UIScaleButton m_BtnRight;
	public UIScaleButton m_BtnLeft;
	public SYLayer m_LayerPage;

	private ArrayList m_listEventData;
	private int m_ScrollIndex;
	private bool m_IsScroll;

	public float m_ScrollDuration = 0.4f;

	private List<Event_Page_Object_1> m_listObject = new List<Event_Page_Object_1>();

	public override void init ()
	{
		base.init ();

		m_ScrollIndex = 0;

		m_listEventData = (ArrayList)SYGameInfoManager.Instance.getData("event_mission_list");
		if( m_listEventData == null )
		{
			m_listEventData = new ArrayList();
		}

		// 오픈 가능한 이벤트별 배너 필터링
		{
			// Iterates over a copy so that entries can be removed from the list inside the loop.
			foreach( Dictionary<string,object > data in m_listEventData.ToArray() )
			{
				string openDate = SYDefine.convertObjectToString(data, "display_open_date" );
				string closeDate = SYDefine.convertObjectToString(data, "display_close_date" );
				// Entries that are missing either display date are kept.
				if( openDate.Length>0 && closeDate.Length > 0 )
				{
					// 배너가 보여져야하는 날에 해당하지 않는다면 삭제리스트로 올림 
					DateTime eventOpenDate = DateTime.Parse(openDate);
					DateTime eventCloseDate = DateTime.Parse(closeDate);
					DateTime nowDate = SYDefine.getNowDateByLanguage();

					if( nowDate < eventOpenDate || nowDate > eventCloseDate )
					{
						m_listEventData.Remove( data );
					}
				}
			}

			// With one page or none there is nothing to page to, so both arrows are hidden.
			if( m_listEventData.Count <= 1 )
			{
				m_BtnRight.gameObject.SetActive( false );
				m_BtnLeft.gameObject.SetActive( false );
			}
		}


		// 이벤트 정렬 (오픈 시간순)
		m_listEventData.Sort( new EventPageSort() );

		for( int i=0; i<m_listEventData.Count; i++ )
		{
			Dictionary<string, object> singleEventData = (Dictionary<string, object>)m_listEventData[i];
			
			GameObject eventPageObj = SYResourceManager.loadAssetGameObject("ui_event", "Event_Page_Object_1");
			GameObject instancedPage = m_LayerPage.addChild( eventPageObj );
			Event_Page_Object_1 eventPage = instancedPage.GetComponent<Event_Page_Object_1>();

			eventPage.setData( singleEventData );

			m_listObject.Add( eventPage );

			eventPage.transform.localPosition = new Vector3(pageSize * i, 0, 0);
		}
	}

	private void onBtnRight()
	{
		setScrollMove( false );
	}

	private void onBtnLeft()
	{
		setScrollMove( true );
	}

	private int getRollingIndex(int scrollIndex)
	{
		if( scrollIndex < 0 )
		{
			// Wraps by one step only: with 4 pages, -1 becomes 3 and 4 becomes 0.
			return m_listObject.Count + scrollIndex;
		}
		else if( scrollIndex >= m_listObject.Count )
		{
			return scrollIndex - m_listObject.Count;
		}
		else
		{
			return scrollIndex;
		}
	}

	private void setScrollMove(bool isLeft)
	{
		if( m_IsScroll )
		{
			return;
		}

		if( m_listObject.Count <= 1 )
		{
			return;
		}

		int finalIndex = getRollingIndex( m_ScrollIndex + (isLeft ? -1 : 1) );
		// On a left press the target sits at -814 and the container slides to +814. On a right
		// press the target sits at +814 and the container slides to -814, so in both cases the
		// target ends at screen position 0.
		int startX = -1 * pageSize;

		if(!isLeft)
			startX *= -1;

		// 현재 페이지와 움직일 페이지 미리 배치시켜놓음
		m_listObject[ m_ScrollIndex ].transform.localPosition = new Vector3(0, 0, 0);
		m_listObject[ finalIndex ].transform.localPosition = new Vector3(startX, 0, 0);

		// 다른 페이지들은 모두 양 옆으로 미리 정리해서 준비
		for( int i=0; i<m_listObject.Count; i++ )
		{
			if( i == m_ScrollIndex || i == finalIndex )
			{
				continue;
			}

			// The other pages wait on the side away from the target, so they stay out of view
			// during the slide.
			m_listObject[ i ].transform.localPosition = new Vector3(-1 * startX, 0, 0);
		}

		m_ScrollIndex = finalIndex;

		// The container is reset to 0 so that the slide always starts from the current page.
		m_LayerPage.transform.localPosition = new Vector3(0, 0, 0);

		moveScroll(isLeft);
	}


	private void moveScroll(bool isLeft)
	{
		StartCoroutine( C_moveScroll( isLeft ) );
	}

	private IEnumerator C_moveScroll(bool isLeft)
	{
		m_IsScroll = true;

		float duration = 0f;

		float nowPositionX = m_LayerPage.transform.localPosition.x;
		float movePositionX = pageSize * (isLeft ? 1 : -1);
		float distance = movePositionX - nowPositionX;
		while(true)
		{
			float deltaTime = Time.deltaTime;				// 현재 프레임 흐른 시간

			duration += deltaTime;
			if( duration >= m_ScrollDuration )
			{
				break;
			}

			// The position moves linearly with time: after 0.2 s of a 0.4 s slide the container is
			// halfway, at ±407.
			float posX = nowPositionX + distance * (duration / m_ScrollDuration);
			m_LayerPage.transform.localPosition = new Vector3(posX, 0, 0);

			yield return null;
		}

		// The final position is set exactly, because the loop stops before the last frame would
		// reach it.
		m_LayerPage.transform.localPosition = new Vector3( movePositionX, 0, 0);

		m_IsScroll = false;
	}

	private class EventPageSort : IComparer
	{
		int IComparer.Compare (object a, object b)
		{
			Dictionary<string,object> data1 = (Dictionary<string,object>)a;
			Dictionary<string,object> data2 = (Dictionary<string,object>)b;

			string start_data_1 = SYDefine.convertObjectToString(data1, "start_date");
			string start_data_2 = SYDefine.convertObjectToString(data2, "start_date");

			DateTime date_1 = DateTime.Parse(start_data_1);
			DateTime date_2 = DateTime.Parse(start_data_2);

			// The arguments are reversed, so entries are sorted with the latest start_date first.
			return date_2.CompareTo( date_1 );
		}
	}
}
