/*
 * Scrolls three groups of background layers leftward at separate speeds while running, recycling
 * each group's leftmost layer to the right end so the strip loops. Start registers with the game
 * logic and copies the inspector lists into working lists that get reordered; run and stop toggle
 * the movement.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameBG : SYLayer
{
	bool m_is_running = false;

	public List<SYLayer> m_BackGround_Near_List = new List<SYLayer>();
	public List<SYLayer> m_BackGround_Second_List = new List<SYLayer>();
	public List<SYLayer> m_BackGround_Follow_List = new List<SYLayer>();

	public float m_MoveSpeed_Near = 100;
	public float m_MoveSpeed_Second = 100;
	public float m_MoveSpeed_Follow = 100;

	/// <summary>
	/// Working copies whose order changes as layers wrap; the inspector lists keep their order.
	/// </summary>
	List<SYLayer> m_Move_Near_List = new List<SYLayer>();
	List<SYLayer> m_Move_Second_List = new List<SYLayer>();
	List<SYLayer> m_Move_Follow_List = new List<SYLayer>();

	/// <summary>
	/// Without a game logic instance, it returns before filling the working lists.
	/// </summary>
	void Start()
	{
		if (SYGameLogicProcess.Instance == null)
		{
			return;
		}

		SYGameLogicProcess.Instance.setGameBG(this);

		foreach (SYLayer layer in m_BackGround_Near_List)
		{
			m_Move_Near_List.Add(layer);
		}

		foreach (SYLayer layer in m_BackGround_Second_List)
		{
			m_Move_Second_List.Add(layer);
		}

		foreach (SYLayer layer in m_BackGround_Follow_List)
		{
			m_Move_Follow_List.Add(layer);
		}
	}


	void Update()
	{
		if (m_is_running)
		{
			MoveBG(m_Move_Near_List, m_MoveSpeed_Near);
			MoveBG(m_Move_Second_List, m_MoveSpeed_Second);
			MoveBG(m_Move_Follow_List, m_MoveSpeed_Follow);
		}
	}

	void MoveBG(List<SYLayer> _moveList, float _moveSpeed)
	{
		foreach (SYLayer layer in _moveList)
		{
			float delta = Time.deltaTime;
			layer.transform.localPosition -= new Vector3(delta * _moveSpeed, 0);
		}

		SYLayer firstLayer = _moveList[0];

		// With layers 960 apart, e.g. three at -1441, -481 and 479, the first jumps to 479+960 =
		// 1439 and moves to the end of the list. At most one layer wraps per frame, and the list
		// must not be empty.
		if (firstLayer.transform.localPosition.x < -1440)
		{
			SYLayer lastLayer = _moveList[_moveList.Count - 1];
			firstLayer.transform.localPosition = lastLayer.transform.localPosition + new Vector3(960, 0, 0);

			_moveList.Remove(firstLayer);
			_moveList.Add(firstLayer);
		}
	}

	public void run()
	{
		m_is_running = true;
	}

	public void stop()
	{
		m_is_running = false;
	}
}
