/*
 * Holds UI data objects plus two per-key float tables, update interval and time, in three
 * string-keyed dictionaries. Each is set by overwrite-or-add and read back with 0 or null for a
 * missing key.
 */
using UnityEngine;
using System.Collections.Generic;

public class JHUIDataManager : MonoBehaviour {
	
	Dictionary<string, object> uiDataInfo = new Dictionary<string, object> ();
	Dictionary<string, float> uiDataUpdateTime = new Dictionary<string, float> ();
	Dictionary<string, float> uiDataTime = new Dictionary<string, float> ();

	static JHUIDataManager s_instance = null;
	public static JHUIDataManager Instance
	{
		get 
		{
			// Uses an instance already in the scene if there is one, else creates a holder object;
			// Start then claims the instance and keeps it across scene loads.
			if( !s_instance )
			{
				s_instance = GameObject.FindObjectOfType (typeof (JHUIDataManager)) as JHUIDataManager;
				
				if (!s_instance)
				{
					s_instance = new GameObject("JHUIDataManager").AddComponent<JHUIDataManager>();
				}
			}
			return s_instance; 
		}
	}




	
	void Start()
	{
		s_instance = this;
		DontDestroyOnLoad(this);
		// Registers 300-second (5 x 60) intervals for the alert and mailbox_info keys.
		initDateUpdateTime ();
	}
	void initDateUpdateTime()
	{
		SetDataUpdateTime ("alert", 5.0f*60.0f); 
		SetDataUpdateTime ("mailbox_info", 5.0f*60.0f);
	}

	public void SetDataUpdateTime(string _key, float _time)
	{
		if (uiDataUpdateTime.ContainsKey (_key)) {
			uiDataUpdateTime[_key] = _time;
		}
		else{
			uiDataUpdateTime.Add (_key, _time);
		}
	}
	public void SetDataTime(string _key, float _time)
	{
		if (uiDataTime.ContainsKey (_key)) {
			uiDataTime[_key] = _time;
		}
		else{
			uiDataTime.Add (_key, _time);
		}
	}
	public void SetUIData(string _key, object _data){
		if (uiDataInfo.ContainsKey (_key)) {
			uiDataInfo[_key] = _data;
		}
		else{
			uiDataInfo.Add (_key, _data);
		}
	}

	/// <summary>
	/// Clears only the data objects; the interval and time tables keep their entries.
	/// </summary>
	public void RemoveData(){
		uiDataInfo.Clear ();
	}
	
	public float GetDataUpdateTime(string _key){
		return uiDataUpdateTime.ContainsKey (_key) ? uiDataUpdateTime[_key] : 0;
	}
	public float GetDataTime(string _key){
		return uiDataTime.ContainsKey (_key) ? uiDataTime[_key] : 0;
	}
	public object GetData(string _key){
		return uiDataInfo.ContainsKey (_key) ? uiDataInfo[_key] : null;
	}

}
