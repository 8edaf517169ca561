using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Status screen (Layer_Index.Status): one ItemStatusInfoUI row for each of the player's
/// characters, its spine model under the screen's tk2d part.
/// </summary>
public class StatusUI : SYLayer
{
	public Transform tranList;

	public override void init(Dictionary<string, object> _dic)
	{
		Transform tk2dTran = ((GameObject)_dic["tk2dObj"]).transform;

		foreach (Dictionary<string, object> data in SYGameDataManager.Instance.CharacterInfo.getCharacterList())
		{
			CharacterUIInfo characterUIInfo = new CharacterUIInfo(data);

			GameObject unit = SYResourceManager.loadAssetResourcesGameObject("spine_character", "CHARACTER", tk2dTran);
			SYUserScript user = unit.GetComponent<SYUserScript>();
			user.initUI(characterUIInfo.id, characterUIInfo.jobId, characterUIInfo.level, SYGameDataManager.Instance.CharacterInfo);

			GameObject item = SYResourceManager.loadAssetResourcesGameObject("ui_status", "ItemStatusInfoUI", tranList);
			item.GetComponent<ItemStatusInfoUI>().SetCharacterInfo(characterUIInfo, user);
		}
	}
}
