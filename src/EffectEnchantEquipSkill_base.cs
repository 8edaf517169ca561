/*
 * Plays a timed enchant animation on tk2d slots in a fixed chain of coroutines. ActionStart grows
 * and fades in the main equipment slot. ActionSoureOpen then pops each source slot in turn,
 * starting the next one through the shared soureItemIndex. ActionItemCombin spins and shrinks the
 * source list, and the success value picks ActionResult or ActionFail. OnStopAllCoroutinesClick
 * cuts the chain short and jumps straight to the same outcome, and the skip flag lets that happen
 * only once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectEnchantEquipSkill_base : EffectSmithy_base
{
	public EquipSlot_tk2d mainEquipSlot;
	public float mainEquipOpenTime;
	public float openItemDelayTime;
	
	/// <summary>
	/// How many entries of soureSlotList are opened one after another; with soureItemIndex it must
	/// stay within the list size, or the next lookup throws.
	/// </summary>
	public int soureItemCount;
	public float soureItemDelayTime;
	public List<SoureSlot_tk2d> soureSlotList = new List<SoureSlot_tk2d>();
	public Transform tranSoureList;
	
	
	/// <summary>
	/// Each source slot scales from startScale to endScale over scaleEndTime, then bounces to
	/// upScale and back, each half taking upEndTime.
	/// </summary>
	public Vector3 startScale;
	public Vector3 endScale;
	public Vector3 upScale;
	public float upEndTime = 0.1f;
	public float scaleEndTime;
	
	/// <summary>
	/// Index of the slot being opened; only ever incremented here, so it must start below
	/// soureItemCount for the chain to reach ActionItemCombin.
	/// </summary>
	protected int soureItemIndex;
	/// <summary>
	/// Effect handles are kept so ActionFail can destroy them partway through its sequence.
	/// </summary>
	protected GameObject SHOP_ENCHANT_ITEM_LIGHT;
	protected GameObject SHOP_ENCHANT_ITEM_PULSE;
	
	/// <summary>
	/// Set when the result or fail step begins, or by the skip click; once true, later skip clicks
	/// do nothing.
	/// </summary>
	protected bool skip;
	/// <summary>
	/// Above zero leads to ActionResult, zero or below to ActionFail; exactly 2 selects the
	/// great-success text.
	/// </summary>
	public int success = 1;
	
	/// <summary>
	/// Starts the main slot at zero scale and transparent, animates it open over mainEquipOpenTime,
	/// waits openItemDelayTime, then hands off to the first source slot.
	/// </summary>
	protected override IEnumerator ActionStart ()
	{
		mainEquipSlot.gameObject.SetActive(true);
		mainEquipSlot.transform.localPosition = Vector3.zero;
		mainEquipSlot.transform.localScale = Vector3.zero;
		
		SoundManager.Instance.PlayJingleSound((int)BaseSoundController.SoundType.Sound.EquipEnchantResult);
		Transform tran = mainEquipSlot.transform;
		float startTime = Time.time;
		Color targetColor = Color.white;
		Color starColor = new Color(1f,1f,1f,0f);
		while(true)
		{
			float time = Time.time - startTime;
			Define_Action.Scale.Action(tran, time, mainEquipOpenTime, Vector3.one, Vector3.zero);								
			Color color = Define_Action.ColorAction.CommonAction(time,mainEquipOpenTime,targetColor,starColor);			
			mainEquipSlot.SetColor(color);
						
			if(time > mainEquipOpenTime)
			{
				// The light handle is stored so ActionFail can remove it later.
				SHOP_ENCHANT_ITEM_LIGHT = SlotEffectLoad(tran, "SHOP_ENCHANT_ITEM_LIGHT");
				break;
			}
			yield return null;
		}
		
		startTime = Time.time;
		while(true)
		{
			float time = Time.time - startTime;
			if(time > openItemDelayTime)
			{
				break;
			}
			yield return null;
		}
		
		// ActionStart ends here; the rest of the chain runs in separately started coroutines.
		StartCoroutine(ActionSoureOpen(soureSlotList[soureItemIndex]));
	}
	
	/// <summary>
	/// Shows one source slot, runs its grow and bounce, waits, then starts either the next slot or
	/// the combine step; each call starts the next, so slots open strictly in order.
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
						
			if(time > scaleEndTime)
			{				
				break;					
			}		
			yield return null;
		}

		while(true)
		{
			float time = Time.time - startTime;			
			if(up)
			{
				if(!Define_Action.Scale.Action(_soureSlot.transform, time, upEndTime, upScale, endScale))
				{	
					// Restarting the clock here times the return half of the bounce, and also the
					// delay that follows.
					startTime = Time.time;	
					up = false;
				}
			}
			else
			{
				if(!Define_Action.Scale.Action(_soureSlot.transform, time, upEndTime, endScale, upScale))
				{		
					SlotEffectLoad(_soureSlot.transform, "SHOP_ENCHANT_ITEM_LIGHT");
					break;
				}
			}
						
			yield return null;
		}	
		
		
		
		
		// The delay counts from when the bounce turned back; for example, with upEndTime 0.1 and
		// soureItemDelayTime 0.3, the next slot starts about 0.2 s after the light effect appears.
		while(true)
		{
			float time = Time.time - startTime;
			if(time > soureItemDelayTime)
			{
				break;
			}
			yield return null;
		}
		
		
		soureItemIndex += 1;
		if(soureItemIndex < soureItemCount)
		{
			StartCoroutine(ActionSoureOpen(soureSlotList[soureItemIndex]));			
		}
		else
		{
			StartCoroutine(ActionItemCombin());	
		}
		
	}
	
	
	/// <summary>
	/// Waits 1 s, puts a money effect on every slot, then spins and shrinks the whole source list
	/// before branching on success.
	/// </summary>
	protected IEnumerator ActionItemCombin()
	{
		SoundManager.Instance.PlayJingleSound((int)BaseSoundController.SoundType.Sound.EquipUpSlot);
		float startTime = Time.time;
		float endTime = 1f;
		
		float startRotTime = Time.time;
		float endRotTime = 0.5f;
		
		float delayTime = 1f;
		while(true)
		{
			float time = Time.time - startTime;
			if(time > delayTime)
			{
				break;
			}
			yield return null;
		}
		
		for(int i = 0; soureSlotList.Count > i; i++)
		{
			SlotEffectLoad(soureSlotList[i].transform, "SHOP_GACHA_EF_MONEY");
		
		}
		
		startTime = Time.time;
		while(true)
		{
			float time = Time.time - startRotTime;			
			// Each time a 0.5 s turn reports done, its clock restarts, so the list keeps spinning
			// for as long as it shrinks.
			if(!Define_Action.Rotation.ActionForward(tranSoureList, time, endRotTime, 360f, 0f))
			{
				startRotTime = Time.time;	
			}
			
			time = Time.time - startTime;
			// Only the 1 s shrink ends the loop; the slots are then hidden, and the pulse effect
			// is stored for ActionFail.
			if(!Define_Action.Scale.Action(tranSoureList, time, endTime, Vector3.zero, Vector3.one))
			{
				SHOP_ENCHANT_ITEM_PULSE = SlotEffectLoad(mainEquipSlot.transform, "SHOP_ENCHANT_ITEM_PULSE");
				
				for(int i = 0; soureSlotList.Count > i; i++)
				{
					soureSlotList[i].gameObject.SetActive(false);
				}
				break;	
			}
			yield return null;
		}	
		
		
		
		if(success > 0)
		{
			StartCoroutine(ActionResult());
		}
		else
		{
			StartCoroutine(ActionFail());
		}
		
	}	
	
	
	
	
	/// <summary>
	/// Shows an opening light for 3 s, removes the light and pulse effects at 1.5 s, then plays the
	/// fail effect and, 1.5 s later, the localized fail text.
	/// </summary>
	protected virtual IEnumerator ActionFail()
	{
		skip = true;
		float startTime = Time.time;
		GameObject effectObj = SlotEffectLoad(mainEquipSlot.transform, "SHOP_GACHA_EF_OPEN_LIGHT");
		
		effectObj.transform.localPosition = new Vector3(0f,0f,-50f);
		bool destroy = false;
		while(true)
		{
			float time = Time.time - startTime;
			
			// The destroy flag makes this cleanup run once rather than on every later frame.
			if(time > 1.5f && !destroy)
			{
				destroy = true;
				DestroyImmediate(SHOP_ENCHANT_ITEM_PULSE);
				DestroyImmediate(SHOP_ENCHANT_ITEM_LIGHT);
			}
			
			if(time > 3f)
			{
				DestroyImmediate(effectObj);
				break;
			}
			yield return null;
		}
		SoundManager.Instance.PlayJingleSound(9);
		effectObj = SlotEffectLoad(mainEquipSlot.transform, "ENCHANT_SKILL_FAIL");
		effectObj.transform.localPosition = new Vector3(0f,0f,-50f);
		
		startTime = Time.time;
		while(true)
		{
			float time = Time.time - startTime;
			if(time > 1.5f)
			{
				string language = string.Empty;
				// Language 0 adds the _KR suffix; any other value leaves the prefab name with no
				// suffix.
				switch(GameConfig.Language)
				{
				case 0: language = "_KR";	break;
				case 2: language = string.Empty;	break;
				}
				effectObj = SlotEffectLoad(mainEquipSlot.transform, "SHOP_ENCHANT_ITEM_FAIL" + language);
				effectObj.transform.localPosition = new Vector3(0f,143f,-60f);
				break;				
			}
			yield return null;
		}		
	}
	
	
	
	/// <summary>
	/// Shows an opening light for 3 s, plays the sound, adds the highlight, particle and success
	/// text after 0.5 s, then opens the info popup 1 s later.
	/// </summary>
	protected virtual IEnumerator ActionResult()
	{
		skip = true;
		float startTime = Time.time;
		GameObject effectObj = SlotEffectLoad(mainEquipSlot.transform, "SHOP_GACHA_EF_OPEN_LIGHT");
		
		effectObj.transform.localPosition = new Vector3(0f,0f,-50f);
		
		while(true)
		{
			float time = Time.time - startTime;
			if(time > 3f)
			{
				DestroyImmediate(effectObj);
				break;
			}
			yield return null;
		}
		
		SoundManager.Instance.PlayJingleSound(8);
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
				case 0: language = "_KR";	break;
				case 2: language = string.Empty;	break;
				}
				// success equal to 2 loads the great variant; any other positive value loads the
				// plain one.
				effectObj = SlotEffectLoad(mainEquipSlot.transform, success == 2 ? "SHOP_ENCHANT_ITEM_SUCCESS_GREAT" + language : "SHOP_ENCHANT_ITEM_SUCCESS" + language);
				Vector3 localPosition = new Vector3(0f,105f,0f);
				effectObj.transform.localPosition = localPosition;
				break;				
			}
			yield return null;
		}
		
		startTime = Time.time;
		while(true)
		{
			float time = Time.time - startTime;
			if(time > 1f)
			{
				break;
			}
			yield return null;
		}
		OpenInfoPopup();
	}
	/// <summary>
	/// Empty here; because it is virtual, a subclass can show its popup at the end of ActionResult.
	/// </summary>
	protected virtual void OpenInfoPopup(){}
	
	/// <summary>
	/// Stops the running chain, snaps the main slot to its finished look, hides the source slots
	/// and starts the outcome directly; the skip guard keeps this from restarting an outcome that
	/// is already playing.
	/// </summary>
	public void OnStopAllCoroutinesClick()
	{
		if(skip)	return;
		skip = true;
		StopAllCoroutines();
		SetUIPanel(0f);
		
		for(int i = 0; soureSlotList.Count > i; i++)
		{
			soureSlotList[i].gameObject.SetActive(false);
		}
		
		mainEquipSlot.transform.localScale = Vector3.one;
		mainEquipSlot.transform.localPosition = Vector3.zero;
		mainEquipSlot.gameObject.SetActive(true);
		mainEquipSlot.SetColor(Color.white);
		
		if(success > 0)
		{
			StartCoroutine(ActionResult());		
		}
		else
		{
			StartCoroutine(ActionFail());
		}
	}
}
