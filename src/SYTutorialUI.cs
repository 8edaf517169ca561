/*
 * Highlights the buttons for the current tutorial step of a layer. It lays a black sprite above
 * the layer's top depth, then raises each listed button one depth above that sprite. Buttons
 * without a UIPanel get one for this purpose. clearScreen undoes every change: it removes the
 * added panels, restores the saved depths and destroys the sprite. Start registers with the
 * tutorial manager before the first setting call. addTutorialButton reruns setting after adding a
 * button.
 */
using UnityEngine;
using System.Collections.Generic;

public class SYTutorialUI : MonoBehaviour {
	[System.Serializable]
	public class TutorialObject
	{
		public List<GameObject> m_ListButton;
	}
	public SYLayer m_TopLayer;
	public List<TutorialObject> m_ListTutorialObject;
	private GameObject m_BlackLayer;
	/// <summary>
	/// The black sprite goes at top depth + this offset + 1. A top depth of 10 puts it at 211.
	/// </summary>
	public int      m_OffsetTopDepth = 200;
	public bool		m_IsShowScreenBlack = true;
	
	/// <summary>
	/// Objects that received a UIPanel here. clearScreen destroys those panels.
	/// </summary>
	private List<GameObject> m_ListRemovePanel = new List<GameObject>();
	/// <summary>
	/// Original depths of panels that already existed, restored by clearScreen.
	/// </summary>
	private Dictionary<GameObject,int> m_ListOriginalPanelDepth = new Dictionary<GameObject,int>();
	
	// Use this for initialization
	void Start ()
	{
		SYTutorialManager.Instance.setTutorialUI(m_TopLayer.name);
		setting();
	}

	// Update is called once per frame
	void Update () {
	
	}
	//스크린 초기화
	public void clearScreen()
	{
		foreach(GameObject obj in m_ListRemovePanel)
		{
			// Objects no longer found under the top layer are skipped.
			if(m_TopLayer.findObject(obj))
			{
				DestroyImmediate(obj.GetComponent<UIPanel>());
			}
		}
		m_ListRemovePanel.Clear();

		//이전 depth로 복구
		foreach(KeyValuePair<GameObject,int> pair in m_ListOriginalPanelDepth)
		{
			if(m_TopLayer.findObject(pair.Key))
			{
				pair.Key.GetComponent<UIPanel>().depth = pair.Value;
			}
		}
		m_ListOriginalPanelDepth.Clear();

		if(m_BlackLayer != null)
			DestroyImmediate (m_BlackLayer);
	}
	//튜토리얼 설정
	public void setting()
	{
		if(SYTutorialManager.Instance.IsTutorial == false) return;
		int sub = SYTutorialManager.Instance.getSubIndex(m_TopLayer.name);
		// Nothing happens outside a tutorial, or when no entry exists for the current sub index.
		if(m_ListTutorialObject.Count <= sub) return;
		// Clearing first restores the original depths before they are saved again. Without it,
		// repeated calls would record raised depths and stack black sprites.
		clearScreen ();
		//레이어 생성
		if(m_IsShowScreenBlack)
		{
			GameObject spriteBlack = SYResourceManager.load("prefab_first/sprite_black",string.Empty);
			m_BlackLayer = m_TopLayer.addChild(spriteBlack,m_TopLayer.findTopDepth()+m_OffsetTopDepth+1);
			m_BlackLayer.gameObject.SetActive(true);

			//reflection해줄 버튼 설정
			TutorialObject m_TutorialButton = m_ListTutorialObject[sub];
			foreach(GameObject obj in m_TutorialButton.m_ListButton)
			{
				if(obj != null)
				{
					UIPanel panel = obj.GetComponent<UIPanel>();
					if(panel == null)
					{
						m_ListRemovePanel.Add(obj);
						obj.AddComponent<UIPanel>();
					}
					else{
						m_ListOriginalPanelDepth[obj] = obj.GetComponent<UIPanel>().depth;
					}

					//black layer위에서 보여야하니까 black_depth+1로 변경
					m_TopLayer.replaceChildDepth(obj,m_TopLayer.findTopDepth(m_BlackLayer.transform)+1);
					obj.SetActive(false); // 이게 있어야 오브젝트가 정상적으로 나옴 OK!
					obj.SetActive(true);

				}
			}  
		}
		
	}
	//버튼 클릭 이벤트
	public void nextTutorialUI()
	{
		SYTutorialManager.Instance.setTutorialUI(m_TopLayer.name);
	}

	public void resetTutorialUI()
	{
		// With the list emptied, a later setting call returns early until addTutorialButton
		// refills it.
		m_ListTutorialObject.Clear();
		clearScreen();
	}
	//동적으로 반사 버튼을 설정하고자 할때...
	public void addTutorialButton(GameObject button)
	{
		int sub = SYTutorialManager.Instance.getSubIndex(m_TopLayer.name);
		if(m_ListTutorialObject.Count <= sub)
		{
			// Pads the list so index sub exists. The loop runs count+1 times: with Count 1 and sub
			// 3, it adds 3 entries, so index 3 becomes valid.
			for(int index=0, count = sub - m_ListTutorialObject.Count;index <= count;index++)
			{
				TutorialObject obj = new TutorialObject();
				obj.m_ListButton = new List<GameObject>();
				m_ListTutorialObject.Add(obj);
			}
		}

		m_ListTutorialObject[sub].m_ListButton.Add(button);

		setting();//삭제하고 다시 설정
	}
}
