/*
 * Character info entry whose click pushes the job-enchant smithy popup, passing the inherited id
 * under "CharacterId".
 */
using UnityEngine;
using System.Collections.Generic;


public class ItemSmithyInfoUI : ItemCharacterInfo {
	
	void OnCharacterInfoClick()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("CharacterId" , id);
		SYPopupManager.Instance.pushPopup( Popup_Index.Smithy_JobEnchant,data);
	}
}
