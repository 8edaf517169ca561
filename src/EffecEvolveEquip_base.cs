/*
 * Plays the equipment evolve result as a chain of coroutines. ActionStart grows and fades in the
 * main equipment slot. ActionSoureOpen then pops open each source slot in turn, ActionItemCombin
 * flies each one into the centre, and ActionResult shows the break effect followed by the success
 * label. Each stage starts the next with StartCoroutine when it finishes, and the stages share
 * soureItemIndex as their cursor over soureSlotList. initOjbect has to run before ActionStart so
 * the slots start hidden and placed, and OnStopAllCoroutinesClick cuts the chain short and jumps
 * straight to the result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class EffecEvolveEquip_base : EffectSmithy_base {
	public EquipSlot_tk2d mainEquipSlot;
	public float mainEquipOpenTime;
	public float openItemDelayTime;	//컨텐츠 카드 오픈 후 소스 카드 작동들어가기 전 ㅌㅣㅁ
	public List<SoureSlot_tk2d> soureSlotList = new List<SoureSlot_tk2d>();
	public int soureItemCount;
	public float soureItemDelayTime;
	public Transform tranSoureList;
	public Vector3 startScale;
	public Vector3 endScale;
	public Vector3 upScale;
	public float upEndTime = 0.1f;
	public float scaleEndTime;
	public float soureItemMoveTime;
	/// <summary>
	/// Cursor over soureSlotList shared by the open and combine stages; each stage counts it up to
	/// soureItemCount, and the open stage puts it back to 0 before combining starts.
	/// </summary>
	protected int soureItemIndex = 0;
	/// <summary>
	/// Set as soon as the result stage begins, whether reached normally or through the skip click,
	/// so any later click is ignored.
	/// </summary>
	protected bool skip = false;

	public List<Vector3> item1SoureTargetPos = new List<Vector3>();
	public List<Vector3> item2SoureTargetPos = new List<Vector3>();
	public List<Vector3> item3SoureTargetPos = new List<Vector3>();
	public List<Vector3> item4SoureTargetPos = new List<Vector3>();
	public List<Vector3> item5SoureTargetPos = new List<Vector3>();

	/// <summary>
	/// A value of 2 selects the "_GREAT" success label in ActionResult; any other value selects the
	/// plain label.
	/// </summary>
	protected int success = 1;
	
	/// <summary>
	/// Hides the shop background, the main slot and every source slot, then places the source slots
	/// at the positions GetSoureItemPos gives for soureItemCount; soureSlotList needs at least as
	/// many entries as that returned list.
	/// </summary>
	protected void initOjbect()
	{
		skip = false;
		objUIRemove.objShopBg.SetActive(false);
		mainEquipSlot.gameObject.SetActive(false);

		for(int i = 0; i< soureSlotList.Count; i++)
		{
			soureSlotList[i].gameObject.SetActive(false);
		}
		List<Vector3> SoureTargetPos = GetSoureItemPos(soureItemCount);

		for(int i = 0; i < SoureTargetPos.Count; i++)
		{
			soureSlotList[i].transform.localPosition = SoureTargetPos[i];
		}
		
	}


	protected override IEnumerator ActionStart()
	{
		SoundManager.Instance.PlayJingleSound((int)BaseSoundController.SoundType.Sound.EquipEnchantResult);

		mainEquipSlot.gameObject.SetActive(true);
		mainEquipSlot.transform.localPosition = Vector3.zero;
		mainEquipSlot.transform.localScale = Vector3.zero;
		// Scale and colour both run over mainEquipOpenTime from the same start time, so the slot
		// grows from zero to full size while going from transparent to opaque white.
		Transform tran = mainEquipSlot.transform;
		float startTime = Time.time;
		Color targetColor = Color.white;
		Color starColor = new Color(1,1,1,0);		//object 하나에 붙은 color 가 다수인 경우 판넬은 체크하지 않는다.
		while(true)
		{
			float time = Time.time - startTime;
			Define_Action.Scale.Action(tran, time, mainEquipOpenTime, Vector3.one, Vector3.zero);	
			Color color = Define_Action.ColorAction.CommonAction(time, mainEquipOpenTime, targetColor, starColor);
			mainEquipSlot.SetColor(color);
			
			// The light effect is loaded only after time passes the duration, so the frame before
			// it has already applied the final size and colour.
			if(time > mainEquipOpenTime)
			{
				SlotEffectLoad(tran, "SHOP_ENCHANT_ITEM_LIGHT");
				break ;
			}
			yield return 0;
		}

		// Holds for openItemDelayTime before opening the first source; on a fresh start
		// soureItemIndex is 0 here.
		startTime = Time.time;
		while(true)
		{
			float time = Time.time - startTime;
			if(time > openItemDelayTime) break;		//카드 열린연후의 ㅌㅣㅁ	
			yield return 0;
		}

		 StartCoroutine(ActionSoureOpen(soureSlotList[soureItemIndex]));

	}
	/// <summary>
	/// Grows one source slot from startScale to endScale over scaleEndTime, bounces it up to
	/// upScale and back to endScale over upEndTime each way, adds a light effect, and waits
	/// soureItemDelayTime; it then starts itself on the next slot, or after the last one resets the
	/// cursor and starts combining from slot 0.
	/// </summary>
	protected IEnumerator ActionSoureOpen(SoureSlot_tk2d _soureSlot)
	{
		SoundManager.Instance.PlayJingleSound((int)BaseSoundController.SoundType.Sound.PlateOpJound);

		_soureSlot.gameObject.SetActive(true);
		float startTime = Time.time;
		
		bool up = true;
		while(true)
		{
			float time = Time.time - startTime;
			Define_Action.Scale.Action(_soureSlot.transform, time, scaleEndTime, endScale, startScale);	
			if(time > scaleEndTime )
			{
				break;	
			}
			yield return 0;
		}	

		// The up flag switches the bounce from growing toward upScale to shrinking back to
		// endScale; startTime restarts only when the up half reports it is finished.
		while(true)
		{
			float time = Time.time - startTime;
			if(up)
			{
				if(Define_Action.Scale.Action(_soureSlot.transform, time, upEndTime, upScale, endScale) == false)
				{
					startTime = Time.time;
					up = false;
				}
			}
			else
			{
				if(Define_Action.Scale.Action(_soureSlot.transform, time, upEndTime, endScale, upScale) == false)	
				{
					SlotEffectLoad(_soureSlot.transform, "SHOP_ENCHANT_ITEM_LIGHT");
					break;
				}
			}
			yield return 0;
		}	
		startTime = Time.time;
		while(true)
		{
			float time = Time.time - startTime;
			if(time > soureItemDelayTime) break;		//카드 열린연후의 ㅌㅣㅁ	
			yield return 0;
		}
		// With soureItemCount 3, slots 0, 1 and 2 open in that order, and then the index goes back
		// to 0 for the combine stage.
		soureItemIndex++;
		if(soureItemIndex < soureItemCount)
		{
			StartCoroutine(ActionSoureOpen(soureSlotList[soureItemIndex]));	
		}
		else
		{
			soureItemIndex = 0;
			StartCoroutine(ActionItemCombin(soureSlotList[soureItemIndex]));
		}
	}
	/// <summary>
	/// Over soureItemMoveTime, shrinks one source slot to zero while moving it to the centre, using
	/// the same transparent-to-white colour step as the main slot. It then adds a pulse on the main
	/// slot, hides the source, waits soureItemDelayTime, destroys the pulse and moves to the next
	/// slot.
	/// </summary>
	protected IEnumerator ActionItemCombin(SoureSlot_tk2d _soureSlot)
	{
		SoundManager.Instance.PlayJingleSound((int)BaseSoundController.SoundType.Sound.EquipUpSlot);

		float startTime = Time.time;
		Vector3 targetPos = Vector3.zero;
		Vector3 starPos = _soureSlot.transform.localPosition;
		GameObject effectObj;
		while(true)
		{
			float time = Time.time - startTime;
			Color targetColor = Color.white;
			Color starColor = new Color(1,1,1,0);		//object 하나에 붙은 color 가 다수인 경우 판넬은 체크하지 않는다.

			Define_Action.Scale.Action(_soureSlot.transform, time, soureItemMoveTime, targetPos, endScale);	
			Color color = Define_Action.ColorAction.CommonAction(time, soureItemMoveTime, targetColor, starColor);
			_soureSlot.SetColor(color);

			// A false return from the position step ends the flight; scale and colour run on the
			// same clock, so all three finish together.
			if(Define_Action.Position.Action(_soureSlot.transform, time, soureItemMoveTime, targetPos, starPos) == false)	
			{
				effectObj = SlotEffectLoad(mainEquipSlot.transform, "SHOP_ENCHANT_ITEM_PULSE");

				_soureSlot.gameObject.SetActive(false);
				break;
			}
			yield return 0;
		}	

		startTime = Time.time;
		while(true)
		{
			float time = Time.time - startTime;
			if(time > soureItemDelayTime) 
			{
				// This pulse is destroyed before the next slot's flight starts, so only one pulse
				// is alive during the sequence.
				DestroyImmediate(effectObj);
				break;		//카드 열린연후의 ㅌㅣㅁ	
			}
			yield return 0;
		}
		soureItemIndex++;
		if(soureItemIndex < soureItemCount)
		{
			StartCoroutine(ActionItemCombin(soureSlotList[soureItemIndex]));	
		}
		else
		{
			// After the last source a final pulse is loaded and kept, and the result stage follows
			// at once.
			SlotEffectLoad(mainEquipSlot.transform, "SHOP_ENCHANT_ITEM_PULSE");
			StartCoroutine(ActionResult());
		}
	}
	/// <summary>
	/// Sets skip, shows the break effect pushed to z -50 for 8 seconds, waits another half second,
	/// then loads the highlight, the particles and the success label placed 105 units above the
	/// slot centre.
	/// </summary>
	protected virtual IEnumerator ActionResult()
	{
		skip = true;
		float startTime = Time.time;
		SoundManager.Instance.PlayJingleSound((int)BaseSoundController.SoundType.Sound.EquipEnchantGetItemClose);

		GameObject effectObj = SlotEffectLoad(mainEquipSlot.transform, "SHOP_EVOLUTION_ITEM_BREAK");

		Vector3 v = effectObj.transform.localPosition;
		v.z = -50;
		effectObj.transform.localPosition = v;
		while(true)
		{
			float time = Time.time - startTime;
			if(time > 8)
			{
				DestroyImmediate(effectObj);
				break;
			}
			yield return 0;
		}

		startTime = Time.time;
		while(true)
		{
			float time = Time.time - startTime;
			if(time > 0.5f)
			{
				SlotEffectLoad(mainEquipSlot.transform, "SHOP_ENCHANT_ITEM_HIGHLIGHT");
				SlotEffectLoad(mainEquipSlot.transform, "SHOP_ENCHANT_ITEM_PARTICLE");

				string language = string.Empty;
				switch(GameConfig.Language)
				{
				// Only Korean adds a suffix. With success 2 under KO the label is
				// "SHOP_ENCHANT_ITEM_SUCCESS_GREAT_KR"; with success 1 under any other language it
				// is "SHOP_ENCHANT_ITEM_SUCCESS".
				case (int)GameConfig.ELanguageType.KO:	language = "_KR";	break;
				}
				effectObj = SlotEffectLoad(mainEquipSlot.transform, success == 2 ? "SHOP_ENCHANT_ITEM_SUCCESS"+"_GREAT"+ language : "SHOP_ENCHANT_ITEM_SUCCESS"+ language);
				v = new Vector3(0, 105, 0);
				effectObj.transform.localPosition = v;
				
				break;
			}
			yield return 0;
		}
	}
	/// <summary>
	/// Empty hook for subclasses; this class never calls it.
	/// </summary>
	protected virtual void OpenInfoPopup()
	{

	}
	/// <summary>
	/// Skip handler. It stops every running stage, hides all source slots, and restores the main
	/// slot to full size at the centre in opaque white before playing the result. Once skip is set
	/// it returns at once, so the result never starts twice.
	/// </summary>
	public void OnStopAllCoroutinesClick()
	{
		if(skip) return;
		skip = true;


		StopAllCoroutines();
		SetUIPanel(0);

		for(int i = 0; i< soureSlotList.Count; i++)
		{
			soureSlotList[i].gameObject.SetActive(false);
		}
		mainEquipSlot.transform.localScale = Vector3.one;
		mainEquipSlot.transform.localPosition = Vector3.zero;
		
		mainEquipSlot.gameObject.SetActive(true);
		mainEquipSlot.SetColor(Color.white);

		StartCoroutine(ActionResult());
	}
}
