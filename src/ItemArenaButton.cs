/*
 * Scroll-map button that, unless disabled, sends "MoveButton" with BasePositionStr to targetObject
 * on click; init points the tween at a given object and caches that object's tk2dSprite and local
 * position.
 */
using UnityEngine;

public class ItemArenaButton : ScrollMapItem_ScaleButton
{
	public tk2dSprite spriteIcon;

	Vector3 localPosition;
	public Vector3 getLocalPosition
	{
		get { return localPosition;}
	}

	public GameObject targetObject;
	public string BasePositionStr = "0";

	public void init(GameObject _tweenTarget)
	{
		tweenTarget = _tweenTarget.transform;
		spriteIcon = _tweenTarget.GetComponent<tk2dSprite>();
		localPosition = _tweenTarget.transform.localPosition;
	}

	public void SetIcon(string _iconName)
	{
		spriteIcon.SetSprite(_iconName);
	}

	public override void OnScrollItemClick ()
	{
		if (disable)
		{
			return;
		}

		targetObject.SendMessage("MoveButton", BasePositionStr);
	}
}
