/*
 * Keeps a roster of characters as string-keyed dictionaries, together with a placement list and an
 * SYEquipmentInfo that holds the owned equipment and each character's mount entry. Callers fill it
 * through a constructor or init, then update entries with setCharacterData. That method merges
 * missing keys from the previous entry, keeps that entry for getOldCharacterData, and re-sorts the
 * roster. sortCharacterData orders entries by "idx", then moves placed characters ahead of
 * unplaced ones and the leader to the front; getCharacterList runs it again before returning the
 * live list. Each character may carry a "job_info" list that the job methods search, update and
 * order by the game info "code".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SYClasses;
using SYGlobal;

public class SYCharacterInfo {
	private static Dictionary<string, int> jobTypeMap;
	private static Dictionary<string, int> elementTypeMap;
	private static Dictionary<string, int> rarityTypeMap;

	/// <summary>
	/// Each entry is a Dictionary&lt;string, object&gt; whose "character_id", "idx" and "leader"
	/// are read by the lookup and sort methods; "idx" and "leader" are parsed as int there.
	/// </summary>
	private ArrayList m_characters = new ArrayList();
	/// <summary>
	/// Holds the replaced version of a character, keyed by character_id. Only setCharacterData
	/// writes it, and a later replacement of the same id overwrites the earlier one.
	/// </summary>
	private Dictionary<string, object> m_old_characters = new Dictionary<string, object>();
	/// <summary>
	/// Placement entries, each a dictionary with "character_id" and "position", read by
	/// getCharacterPosition.
	/// </summary>
	private ArrayList m_character_positions = new ArrayList();
	private SYEquipmentInfo m_EquipInfo = new SYEquipmentInfo();

	public SYCharacterInfo()
	{
		m_characters = new ArrayList();
		m_old_characters = new Dictionary<string, object>();
		m_character_positions = new ArrayList();
		m_EquipInfo = new SYEquipmentInfo();
	}
	/// <summary>
	/// Field initializers have already created the lists before init runs, so init(string) can
	/// clear m_characters and fill it with a single starter character.
	/// </summary>
	public SYCharacterInfo(string character_id)
	{
		init(character_id);
	}

	public SYCharacterInfo(ArrayList characters,ArrayList character_position, SYEquipmentInfo equip_info)
	{
		// The caller's list is kept by reference, so edits made here and edits made by the caller
		// affect the same list.
		m_characters = characters;
		m_old_characters = new Dictionary<string, object>();
		if(character_position != null)
		{
			m_character_positions = character_position;
		}
		else
		{
			m_character_positions = new ArrayList();
		}
		// A null equipment argument becomes an empty SYEquipmentInfo, so EquipInfo is not null
		// after this path.
		if(equip_info == null)
		{
			m_EquipInfo = new SYEquipmentInfo();
		}
		else
		{
			m_EquipInfo = equip_info;
		}
	}
	
	public SYCharacterInfo(ArrayList characters, SYEquipmentInfo equip_info)
	{
		init(characters,null,equip_info);
	}

	public SYCharacterInfo(Dictionary<string, object> character_info, SYEquipmentInfo equip_info)
	{
		init(character_info, equip_info);
	}

	public SYEquipmentInfo EquipInfo {
		get {
			return m_EquipInfo;
		}
	}

	public void init(ArrayList characters,ArrayList character_position ,SYEquipmentInfo equip_info)
	{
		m_characters = characters;
		m_old_characters = new Dictionary<string, object>();
		if(character_position != null)
		{
			m_character_positions = character_position;
		}
		else
		{
			m_character_positions = new ArrayList();
		}

		if(equip_info == null)
		{
			m_EquipInfo = new SYEquipmentInfo();
		}
		else
		{
			m_EquipInfo = equip_info;
		}
	}

	/// <summary>
	/// Replaces the whole roster with one character. Positions and old data are left as they are,
	/// and equip_info is stored as given, null included.
	/// </summary>
	public void init(Dictionary<string, object> character_info, SYEquipmentInfo equip_info)
	{
		m_characters.Clear();
		m_characters.Add(character_info);

		m_EquipInfo = equip_info;
	}

	public void init(ArrayList characters, SYEquipmentInfo equip_info)
	{
		init(characters,null,equip_info);
	}

	/// <summary>
	/// Builds a level 1 starter character with idx 1 and leader 0, plus one mount entry and one or
	/// two owned items. The mount slots hold equipment idx values: weapon "1" points at the first
	/// equip_data entry, shield "2" points at the second where set, and "0" matches no item created
	/// here, so getEquipmentItem gives null for those slots.
	/// </summary>
	public void init(string character_id)
	{
		// character data init
		Dictionary <string,object> character_info = new Dictionary<string, object>();
		character_info["character_id"] = character_id;
		character_info["level"] = "1";
		character_info["idx"] = "1";
		character_info["leader"] = "0";
		
		// equipment info data init
		Dictionary <string,object> equip_info = new Dictionary<string, object>();
		equip_info["character_id"] = character_id;
		equip_info["weapon"] = "1"; // default
		equip_info["shield"] = "0";
		equip_info["helmet"] = "0";
		equip_info["armor"] = "0";
		equip_info["accessory"] = "0";
		
		// equipment data init
		ArrayList equip_data = new ArrayList();
		// The job and gear depend on both this story value and the requested id. When either one
		// matches no case, the character gets no "job" key and equip_data stays empty.
		string first_character = SYGameDataManager.Instance.getStoryValue("first_character");

		switch(first_character)
		{
		case "CHARA0001":
		case "CHARA0002":
			switch (character_id)
			{
			case "CHARA0003" : // 도적
				character_info["job"] = "THF";
				equip_info["shield"] = "2";
				equip_data.Add ( new Dictionary<string,object>(){{ "idx", "1"},{"item_id", "DGR200001"},{"grade", "1"},{"level","1"},{"skill_level","1"} } );
				equip_data.Add ( new Dictionary<string,object>(){{ "idx", "2"},{"item_id", "SLD100005"},{"grade", "1"},{"level","1"},{"skill_level","1"} } );
				break;
				
			case "CHARA0004" : // 사제
				character_info["job"] = "CLR";
				equip_data.Add ( new Dictionary<string,object>(){{ "idx", "1"},{"item_id", "STF100003"},{"grade", "1"},{"level","1"},{"skill_level","1"} } );
				break;
				
			case "CHARA0005" : // 기사
				character_info["job"] = "SDM";
				equip_info["shield"] = "2";
				equip_data.Add ( new Dictionary<string,object>(){{ "idx", "1"},{"item_id", "1SD100002"},{"grade", "1"},{"level","1"},{"skill_level","1"} } );
				equip_data.Add ( new Dictionary<string,object>(){{ "idx", "2"},{"item_id", "SLD100005"},{"grade", "1"},{"level","1"},{"skill_level","1"} } );
				break;
				
			case "CHARA0006" : // 소환사
				character_info["job"] = "MGC";
				equip_data.Add( new Dictionary<string,object>(){{ "idx", "1"},{"item_id", "STF100001"},{"grade", "1"},{"level","1"},{"skill_level","1"} } );
				break;
				
			case "CHARA0007" : // 퇴마사
				character_info["job"] = "CLR";
				equip_data.Add ( new Dictionary<string,object>(){{ "idx", "1"},{"item_id", "STF100001"},{"grade", "1"},{"level","1"},{"skill_level","1"} } );
				break;
			}
			break;
		
		case "CHARA0003":
		case "CHARA0004":
			switch (character_id)
			{
			// This id gets the same job and gear here that CHARA0003 gets in the other branch.
			case "CHARA0001" :
				character_info["job"] = "THF";
				equip_info["shield"] = "2";
				equip_data.Add ( new Dictionary<string,object>(){{ "idx", "1"},{"item_id", "DGR200001"},{"grade", "1"},{"level","1"},{"skill_level","1"} } );
				equip_data.Add ( new Dictionary<string,object>(){{ "idx", "2"},{"item_id", "SLD100005"},{"grade", "1"},{"level","1"},{"skill_level","1"} } );
				break;
			
			case "CHARA0002" : // 신관
				character_info["job"] = "CLR";
				equip_data.Add ( new Dictionary<string,object>(){{ "idx", "1"},{"item_id", "STF100003"},{"grade", "1"},{"level","1"},{"skill_level","1"} } );
				break;
			
			case "CHARA0005" : // 기사
				character_info["job"] = "SDM";
				equip_info["shield"] = "2";
				equip_data.Add ( new Dictionary<string,object>(){{ "idx", "1"},{"item_id", "1SD100002"},{"grade", "1"},{"level","1"},{"skill_level","1"} } );
				equip_data.Add ( new Dictionary<string,object>(){{ "idx", "2"},{"item_id", "SLD100005"},{"grade", "1"},{"level","1"},{"skill_level","1"} } );
				break;
				
			case "CHARA0006" : // 소환사
				character_info["job"] = "MGC";
				equip_data.Add( new Dictionary<string,object>(){{ "idx", "1"},{"item_id", "STF100001"},{"grade", "1"},{"level","1"},{"skill_level","1"} } );
				break;
				
			case "CHARA0007" : // 퇴마사
				character_info["job"] = "CLR";
				equip_data.Add ( new Dictionary<string,object>(){{ "idx", "1"},{"item_id", "STF100001"},{"grade", "1"},{"level","1"},{"skill_level","1"} } );
				break;
			}
			break;

		}
		
		// The mount dictionary becomes the single mount entry through the
		// SYEquipmentInfo(ArrayList, Dictionary) constructor.
		init(character_info,new SYEquipmentInfo(equip_data,equip_info));
	}

	/// <summary>
	/// A linear search that returns the first entry whose "character_id" equals the id;
	/// string.Equals(object) matches only when the stored value is a string. It returns null when
	/// the list is null or nothing matches.
	/// </summary>
	public Dictionary<string, object> getCharacterData(string character_id)
	{
		if (m_characters == null) return null;

		foreach (Dictionary<string, object> character_data in m_characters)
		{
			if (character_id.Equals(character_data["character_id"]))
			{
				return character_data;
			}
		}
		return null;
	}

	// 빈데이터가 있으므로, 이전 데이터를 리턴한다
	public Dictionary<string, object> getOldCharacterData(string character_id)
	{
		// Returns null for ids never replaced through setCharacterData, and for every id after
		// clearOldCharacter.
		if (m_old_characters.ContainsKey(character_id) == false)
		{
			return null;
		}
		return (Dictionary<string, object>)m_old_characters[character_id];
	}

	public void clearOldCharacter()
	{
		m_old_characters.Clear();
	}

	public void removeCharacterData(string character_id)
	{
		// The loop walks backwards so RemoveAt does not shift entries it has not visited yet, and
		// it removes every entry with the id, not only the first.
		for (int i = m_characters.Count-1;i >= 0;--i)
		{
			Dictionary<string, object> character_data = (Dictionary<string, object>)m_characters[i];
			if (character_data["character_id"].ToString().Equals(character_id))
			{
				m_characters.RemoveAt(i);
			}
		}
	}

	// 같은 캐릭터 || 같은 아이템이 있을때 쓰는 함수
	// 캐릭터가 있을때는 이전 데이터를 map에 저장
	public void setCharacterData(Dictionary<string, object> char_data)
	{
		// char_data must contain "character_id". The method changes char_data in place and keeps
		// it in the roster by reference.
		string character_id = char_data["character_id"].ToString();
		Dictionary<string, object> olddata = getCharacterData(character_id);
		
		if(olddata != null)
		{
			// Keys missing from the new data are copied from the old entry, so a partial update
			// keeps the old fields. Example: old {id, idx 2, level 5} and new {id, level 6} give
			// {id, level 6, idx 2}.
			foreach(string key in olddata.Keys)
			{
				if(!char_data.ContainsKey(key))
				{
					char_data[key] = olddata[key];
				}
			}
			// The old entry is stored before it is removed, so getOldCharacterData can still
			// return it.
			m_old_characters[character_id] = olddata;
			removeCharacterData(character_id);
		}
		
		// The new entry is appended at the end, and the sort then puts it back in roster order.
		m_characters.Add(char_data);

		sortCharacterData();	
	}

	public void setCharacterLeader(string character_id)
	{
		// Every entry is rewritten: matching entries get "1" and all others "0". An unknown id
		// therefore leaves no leader at all.
		foreach (Dictionary<string, object> charData in m_characters)
		{
			if (character_id.Equals (charData ["character_id"]))
			{
				charData["leader"] = "1";
			}
			else
			{
				charData["leader"] = "0";
			}
		}

	}

	public void sortCharacterData()
	{
		int i;
		object temp;
		// Exchange sort by "idx" in ascending order. Example: idx 3,1,2 swaps to 1,3,2 at i=0,
		// then to 1,2,3 at i=1.
		for (i = 0; i < m_characters.Count;i++)
		{
			for (int j = i + 1; j < m_characters.Count;j++)
			{
				Dictionary<string, object> idx1 = (Dictionary<string, object>)m_characters[i];
				int i1 = int.Parse(idx1["idx"].ToString());
				
				Dictionary<string, object> idx2 = (Dictionary<string, object>)m_characters[j];
				int i2 = int.Parse(idx2["idx"].ToString());

				if (i1 > i2)
				{
					//swap
					temp = m_characters[j];
					m_characters[j] = m_characters[i];
					m_characters[i] = temp;
				}
			}
		}

		// Second pass: an entry with no position (-1) swaps with the first later entry that has
		// one, pulling placed characters forward. This can undo the idx order among them.
		for(i = 0;i < m_characters.Count;++i)
		{
			Dictionary<string,object> s1char = (Dictionary<string, object>)m_characters[i];
			if (getCharacterPosition(s1char["character_id"].ToString()) == -1)
			{
				for(int j = i+1;j < m_characters.Count;++j)
				{
					Dictionary<string, object> s2char = (Dictionary<string, object>)m_characters[j];
					if (getCharacterPosition(s2char["character_id"].ToString()) != -1)
					{
						// swap
						temp = m_characters[j];
						m_characters[j] = m_characters[i];
						m_characters[i] = temp;
						break;
					}
				}
			}
		}
		
		// 리더 순서 지정
		for(i = 0;i < m_characters.Count;++i)
		{
			Dictionary<string,object> charData = (Dictionary<string, object>)m_characters[i];
			if(int.Parse(charData ["leader"].ToString()) == 1)
			{
				// Only the first entry whose "leader" parses to 1 is moved, by swapping with slot
				// 0, so the former first entry lands at the leader's old index. Each entry checked
				// before it must have a "leader" that parses as int.
				if(i > 0)
				{
					// i랑 0번째를 바꿈
					temp = m_characters[0];
					m_characters[0] = m_characters[i];
					m_characters[i] = temp;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Sorts first, then returns the internal list itself rather than a copy, so changes the caller
	/// makes alter the roster.
	/// </summary>
	public ArrayList getCharacterList()
	{
		sortCharacterData();
		return m_characters;
	}

	public ArrayList getCharacterPositions()
	{
		return m_character_positions;
	}

	/// <summary>
	/// The list is stored by reference, with no copy and no null check; getCharacterPosition treats
	/// a null list as "not placed".
	/// </summary>
	public void setCharacterPositions(ArrayList character_positions)
	{
		m_character_positions = character_positions;
	}

	// 배치정보에서 캐릭터 위치를 찾아주는 함수
	public int getCharacterPosition(string character_id)
	{
		// -1 means not placed, and sortCharacterData relies on that value to tell placed
		// characters from unplaced ones.
		if (m_character_positions == null) return -1;

		foreach (object objectPosition in m_character_positions)
		{
			Dictionary<string,object> position = (Dictionary<string,object>) objectPosition;
			if (character_id.Equals(position["character_id"]))
			{
				// Returns the "position" of the first matching entry, parsed as int.
				return int.Parse(position["position"].ToString());
			}
		}
		return -1;
	}
	
	// 직업 데이터 넣음
	public void setJobData(Dictionary<string,object> job_data)
	{
		// The character must exist and have a "job_info" ArrayList, because the loop casts it
		// directly.
		string character_id = job_data["character_id"].ToString();
		string job_id = job_data["job_id"].ToString();
		Dictionary<string,object> job_info = null;
		Dictionary<string,object> char_info = getCharacterData(character_id);
		foreach (Dictionary<string, object> jobData in (ArrayList)char_info["job_info"])
		{
			if (jobData["job_id"].ToString().Equals(job_id))
			{
				job_info = jobData;
				break;
			}
		}
		// When no entry has this job_id, job_data is appended by reference. Otherwise every key of
		// job_data overwrites the existing entry in place, and the entry's other keys stay.
		if (job_info == null)
		{
			addJobData(job_data);
			return;
		}
		foreach(KeyValuePair<string,object> kvPair in job_data)
		{
			job_info[kvPair.Key] = kvPair.Value;
		}
	}

	public void addJobData(Dictionary<string, object> job_data)
	{
		string character_id = job_data["character_id"].ToString();
		Dictionary<string,object> char_info = getCharacterData(character_id);
		ArrayList job_info =  (ArrayList)char_info["job_info"];
		job_info.Add (job_data);
	}

	/// <summary>
	/// Walks backwards so that all entries with the given job_id are removed.
	/// </summary>
	private void removeJobData(string character_id, string jobname)
	{
		Dictionary<string,object> char_info = getCharacterData(character_id);
		ArrayList job_info =  (ArrayList)char_info["job_info"];

		for (int i = job_info.Count-1;i >= 0;--i)
		{
			Dictionary<string, object> job_data = (Dictionary<string, object>)job_info[i];
			if (job_data["job_id"].ToString().Equals(jobname))
			{
				job_info.RemoveAt(i);
			}
		}
	}
	
	/// <summary>
	/// Returns getJobInfo for the looked-up character, so the result follows that character's own
	/// "job" value.
	/// </summary>
	public Dictionary<string, object> getJobWithName(string character_id,string jobname = "")
	{
		Dictionary<string,object> char_info = getCharacterData(character_id);
		return getJobInfo(char_info);
	}

	public Dictionary<string, object> getJobInfo(Dictionary<string, object> character_info)
	{
		// "job" is read before the "job_info" check, so the entry needs a "job" key even when it
		// has no job list. The method returns the job entry whose "job_id" equals it, or null.
		string jobname = character_info["job"].ToString();

		if (character_info.ContainsKey("job_info") == false) return null;

		// 직업리스트를 가져옴
		ArrayList job_list = (ArrayList)character_info["job_info"];
		
		// 리스트를 순회함
		foreach (Dictionary<string, object> jobData in job_list)
		{
			// 직업이 일치하고 
			if (jobData["job_id"].ToString().Equals(jobname))
			{
				return jobData;
			}
		}
		return null; // 모두 돌아도 직업정보가 없다면
	}

	public Dictionary<string, object> getJobWithCharacterId(string character_id)
	{
		Dictionary<string, object> character_info = getCharacterData(character_id);
		if(character_info == null)
			return null;
		// Returns null for an unknown id; otherwise getJobWithName looks the character up again.
		return getJobWithName(character_id, character_info["job"].ToString());
	}

	public ArrayList getJobList(string character_id)
	{
		// The sort works in place, and the list returned is the character's own "job_info" list.
		sortJobList(character_id);
		Dictionary<string, object> char_info = getCharacterData(character_id);
		ArrayList job_info = (ArrayList)char_info["job_info"];
		return job_info;
	}
	
	public void sortJobList(string character_id)
	{
		Dictionary<string, object> char_info = getCharacterData(character_id);
		ArrayList job_info = (ArrayList)char_info["job_info"];
		
		foreach(Dictionary<string, object> job_data in job_info)
		{
			string job_id = job_data["job_id"].ToString();
			// Copies "code" from the "job_list" game info row onto each job entry so the sort key
			// exists; a row must exist for every job_id.
			Dictionary<string, object> job_row = SYGameInfoManager.Instance.getInfoByJobID("job_list", job_id);
			job_data["code"] = job_row["code"];
		}
		
		// Sorts ascending by "code", so each code must parse as int.
		SYSortUtility.sortListWithKey(ref job_info, "code", false);
	}
}
