/*
 * Builds a paged character list from SYGameDataManager's character data and scrolls it with left
 * and right buttons. Each page is loaded twice at the same offset: a sprite version under tranPage
 * and a tk2d version under the tk2dObj page root. Slot j of both versions is linked to the same
 * loaded spine character. Paging slides both roots together so the two views stay aligned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SYLayer_Chara : SYLayer 
{
	public Transform	tranPage;
	
	public List<ItemCharacterInfo> m_characterList = new List<ItemCharacterInfo>();
	
	protected int		pageCount;
	protected int		pageIndex;

	protected SYLayer_Chara_tk2d	tk2dObj;
	
	protected string type;
	protected string itemObjectPath;
	protected string itemObjectPath_tk2d;
	
	protected int scrollCountWidth = 3;
	
	protected float scrollWidth = 640f;
	
	public override void init (Dictionary<string, object> _dic)
	{
		// This must be set before SetLoadCharaSlot, which parents the tk2d pages under
		// tk2dObj.tranPage; a missing tk2dObj key throws.
		tk2dObj = ((GameObject)_dic["tk2dObj"]).GetComponent<SYLayer_Chara_tk2d>();
		
		SetLoadCharaSlot();
	}
	
	public void SetLoadCharaSlot()
	{
		m_characterList.Clear ();
		
		ArrayList characterList = SYGameDataManager.Instance.CharacterInfo.getCharacterList ();
		
		List<CharacterUIInfo> infolist = new List<CharacterUIInfo>();
		
		foreach (object obj in characterList) 
		{
			Dictionary<string, object> _dic = (Dictionary<string, object>) obj;
			
			infolist.Add (new CharacterUIInfo(_dic));
		}
		
		// Ceiling division: 7 characters at 3 per page gives 2 full pages plus 1 for the
		// remainder, so 3 pages.
		int		_pageCount		= ( (characterList.Count % scrollCountWidth) != 0 ? 1 : 0) + (characterList.Count / scrollCountWidth);
		
		pageCount	= _pageCount;
		
		for(int i = 0 ; i < _pageCount ; i++)
		{
			GameObject object_spriteCharaInfo = SYResourceManager.loadAssetResourcesGameObject(type, itemObjectPath, tranPage);
			GameObject object_tk2dCharaInfo = SYResourceManager.loadAssetResourcesGameObject(type, itemObjectPath_tk2d, tk2dObj.tranPage);
			
			Vector3 position = new Vector3(scrollWidth * i, 0);
			object_spriteCharaInfo.transform.localPosition 	= position;
			object_tk2dCharaInfo.transform.localPosition 		= position;
			
			ItemCharacterInfoList spriteCharaList = object_spriteCharaInfo.GetComponent<ItemCharacterInfoList> ();
			ItemCharacterInfoList_tk2d tk2dCharaList = object_tk2dCharaInfo.GetComponent<ItemCharacterInfoList_tk2d> ();
			
			for(int j = 0 ; j < spriteCharaList.charaList.Count ; j++)
			{
				// This is the position in the whole list. On page 2, slot 0 is index 6; with 7
				// characters, slot 1 there is index 7, so it is hidden in both views.
				int idx = i * scrollCountWidth + j ;
				
				if(idx < characterList.Count)
				{
					GameObject obj = SYResourceManager.loadAssetResourcesGameObject("spine_character", "CHARACTER");
					
					obj.transform.parent = tk2dCharaList.objList[j].transform;
					obj.transform.localPosition = Vector3.zero;
					obj.transform.localScale = Vector3.one;
					
					tk2dCharaList.characterList[j] = obj.GetComponent<SYUserScript>();
					
					tk2dCharaList.characterList[j].initUI (infolist[idx].id, infolist[idx].jobId, infolist[idx].level, SYGameDataManager.Instance.CharacterInfo);
					spriteCharaList.charaList[j].SetCharacterInfo(infolist[idx], tk2dCharaList.characterList[j]);
					
					m_characterList.Add(spriteCharaList.charaList[j]);			}
				else
				{
					spriteCharaList.charaList[j].gameObject.SetActive(false);
					tk2dCharaList.objList[j].SetActive(false);
				}
			}
		}
	}
	
	protected void MoveObject(int _index)
	{
		if(pageIndex == _index)
			return;
		
		pageIndex = _index;
		
		Vector3 		pos = Vector3.zero;
		// Pages sit at x = 640 * i, so the roots move left by that amount; page 2 puts them at
		// -1280.
		pos.x 				= -(scrollWidth * pageIndex );
		
		StartCoroutine(ActionMoveObject(pos));
	}
	
	protected IEnumerator ActionMoveObject(Vector3 _pos)
	{
		float 	startTime	= Time.time;
		float   endTime = 0.5f;
		// Both roots interpolate from tranPage's starting position, with the same target and
		// timing.
		Vector3			startPos = tranPage.localPosition;
		
		while(true)
		{
			float 	time	= Time.time - startTime;
			
			Define_Action.Position.Action(tranPage, time, endTime, _pos, startPos);
			Define_Action.Position.Action(tk2dObj.tranPage, time, endTime, _pos, startPos);
			
			// The check comes after the move, so one last position past 0.5 s is applied before
			// the loop ends.
			if(time > endTime)
				break;
			
			yield return null;
		}
	}
	
	protected void OnLeftClick()
	{
		int index = pageIndex - 1 < 0 ? 0 : pageIndex - 1;
		MoveObject(index);
	}
	
	protected void OnRightClick()
	{
		// Clamps to the last page; at the end the index is unchanged and MoveObject returns
		// without moving.
		int index = pageIndex + 1 > (pageCount - 1) ? (pageCount - 1) : pageIndex + 1;
		MoveObject(index);
	}
}
