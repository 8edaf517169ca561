/*
 * A single reward slot on the battle result screen, covered by a box texture. It shows an item, a
 * piece of equipment, or a currency amount: gold when the type is 1, MS points otherwise. Each
 * SetItemInfo overload arms the slot by setting action; init empties the slot and disarms it.
 * StartAction runs the box-open coroutine only when the slot is armed. A white flash shrinks and
 * fades over 0.1 s, then the box hides and the info appears, then the flash animates back over 1.2
 * s. A gold slot sends its amount to objSendMsg as OnGlodReword once the box opens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemRestlutSlot : MonoBehaviour
{
	public GameObject objItemInfo;

	public ItemSlotUIInfo itemSlot;

	public EquipSlotUIInfo equipSlot;

	public GameObject objMs;

	public UITexture texture;

	public UILabel labelItemCount;

	public GameObject objBox;

	public UITexture tranBox;
	
	public UISprite spriteWhite;

	/// <summary>
	/// A tpye of 1 marks a gold slot; any other value is treated as MS points. gold holds the
	/// amount passed to the integer overload.
	/// </summary>
	private int tpye = 0;

	private bool action = false;
	
	private int gold = 0;

	public GameObject objSendMsg = null;

	public void SetItemInfo(ItemUIInfo _item)
	{
		// objSendMsg and tpye are reset so an item slot never sends a gold message.
		objSendMsg = null;

		tpye = 0;
		
		gold = 0;
		
		itemSlot.obj.SetActive(true);
		
		itemSlot.SetItemInfo(_item);
		
		equipSlot.obj.gameObject.SetActive(false);
		
		objItemInfo.SetActive(false);
		
		objMs.SetActive(false);

		action = true;
		
		tranBox.gameObject.SetActive(true);
		
		tranBox.mainTexture = DefineIcon.GetECTIconName("Item_37_1_1 100");
	}
	
	public void SetItemInfo(EquipUIInfo _item)
	{
		objSendMsg = null;
		
		tpye = 0;
		
		gold = 0;
		
		equipSlot.obj.SetActive(true);
		
		itemSlot.obj.SetActive(false);
		
		equipSlot.SetEquipItem(_item, true);
		
		objItemInfo.SetActive(false);
		
		objMs.SetActive(false);
		
		action = true;
		
		tranBox.gameObject.SetActive(true);
				
		tranBox.mainTexture = DefineIcon.GetECTIconName("Item_37_1_1 100");
	}
	
	/// <summary>
	/// _item is an amount, not an id; _objSendMsg receives the gold message when _tpye is 1.
	/// </summary>
	public void SetItemInfo(int _item, int _tpye, GameObject _objSendMsg)
	{
		tpye = _tpye;
		
		objSendMsg = _objSendMsg;
		
		equipSlot.obj.SetActive(false);
		
		itemSlot.obj.SetActive(false);
		
		equipSlot.obj.gameObject.SetActive(false);
		
		objItemInfo.SetActive(false);
		
		objMs.SetActive(true);
		
		gold = _item;
		
		if(tpye == 1)
		{
			texture.mainTexture = DefineIcon.GetECTIconName("icon_G");
			
			tranBox.mainTexture = DefineIcon.GetECTIconName("icon_Gold");
		}
		else
		{
			texture.mainTexture = DefineIcon.GetECTIconName("icon_MS");
			
			tranBox.mainTexture = DefineIcon.GetECTIconName("Item_37_1_1 100");
		}
		
		labelItemCount.text = _item.ToString();
		
		action = true;
		
		tranBox.gameObject.SetActive(true);
	}
	
	public void init()
	{
		itemSlot.SetItemInfo((ItemUIInfo)null);
		
		equipSlot.SetEquipItem((EquipUIInfo)null, true);

		objItemInfo.SetActive(false);
		
		objBox.SetActive(false);

		// A cleared slot keeps action false, so StartAction skips it.
		action = false;
		
		tranBox.gameObject.SetActive(true);
	}
	
	public void StartAction()
	{
		if(action)
			StartCoroutine(ActionBoxOpen());
	}
	
	protected IEnumerator ActionBoxOpen()
	{
		spriteWhite.gameObject.SetActive(true);

		objItemInfo.gameObject.SetActive(false);

		float startTime = Time.time;
		
		float endTime = 0.1f;
		
		SoundManager.Instance.PlayEffectSound( (int)SYAudioManager.EffectClip.gacha_card );
		
		while(true)
		{
			// time is measured from the coroutine's start; the loop draws one last frame just past
			// endTime before it exits.
			float time = Time.time - startTime;

			Define_Action.Scale.Action(spriteWhite.transform, time, endTime, Vector3.one, Vector3.zero);
			
			Define_Action.ColorAction.ActionA(spriteWhite, time, endTime, 1f, 0f);
			
			if(time > endTime)
			{
				break;
			}
			
			yield return null;
		}
		
		// The message is sent only after the flash ends, so the popup's gold total grows as each
		// box opens; gold slots rely on objSendMsg, which the integer overload sets.
		if(tpye == 1)
		{
			objSendMsg.SendMessage("OnGlodReword", gold, SendMessageOptions.DontRequireReceiver);
		}
		
		tranBox.gameObject.SetActive(false);
		
		objItemInfo.gameObject.SetActive(true);
		
		startTime = Time.time;
		
		endTime = 1.2f;
		
		while(true)
		{
			float time = Time.time - startTime;
			
			// This phase passes 0 then 1, the reverse of the 1-then-0 alpha call in the first
			// phase.
			Define_Action.ColorAction.ActionA(spriteWhite, time, endTime, 0, 1f);
			
			if(time > endTime)
			{
				break;
			}
			
			yield return null;
		}
	}
}
