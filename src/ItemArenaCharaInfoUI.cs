/*
 * Forwards its click to the object set by SetClickToObject, passing its own GameObject to
 * OnCharaInfoClick.
 */
using UnityEngine;

public class ItemArenaCharaInfoUI : ItemCharacterInfo
{
	GameObject clickToObject = null;

	public override void SetClickToObject(GameObject _clickToObject)
	{
		clickToObject = _clickToObject;
	}

	void OnClick()
	{
		clickToObject.SendMessage("OnCharaInfoClick", gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
