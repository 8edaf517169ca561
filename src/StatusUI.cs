using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Status screen: one ItemStatusInfoUI row per character of the player, each with its character
/// model on the tk2d layer; a row's tap opens the Info screen.
/// </summary>
public class StatusUI : SYLayer
{
	public Transform tranList;

	public override void init(Dictionary<string, object> _dic)
	{
		Transform tk2dTran = ((GameObject)_dic["tk2dObj"]).transform;

		ArrayList characterList = SYGameDataManager.Instance.CharacterInfo.getCharacterList();
		foreach (object obj in characterList)
		{
			CharacterUIInfo info = new CharacterUIInfo((Dictionary<string, object>)obj);

			GameObject chara = SYResourceManager.loadAssetResourcesGameObject("spine_character", "CHARACTER", tk2dTran);
			SYUserScript user = chara.GetComponent<SYUserScript>();
			user.initUI(info.id, info.jobId, info.level, SYGameDataManager.Instance.CharacterInfo);

			GameObject item = SYResourceManager.loadAssetResourcesGameObject("ui_status", "ItemStatusInfoUI", tranList);
			item.GetComponent<ItemStatusInfoUI>().SetCharacterInfo(info, user);
		}
	}
}
