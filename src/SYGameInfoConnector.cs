/*
 * Lazily creates one GameObject carrying this WebConnector component on the first Instance access,
 * and keeps it across scene loads.
 */
using UnityEngine;

// 웹 서버와 통신하는 클래스
public class SYGameInfoConnector : WebConnector {
	// instance of singleton
	private static SYGameInfoConnector s_Instance = null;
	
	public SYGameInfoConnector()
	{
	}

	//getter
	public static SYGameInfoConnector Instance
	{
		get
		{
			if (s_Instance == null) {
				s_Instance = new GameObject("SYGameInfoConnector").AddComponent<SYGameInfoConnector>();
				s_Instance.init();
			}
			return s_Instance;
		}
	}
	
	private void init()
	{
		DontDestroyOnLoad(this);
	}
};
