/*
 * Plays a timed job-enchant animation as a chain of coroutines. ActionStart opens a white band and
 * walks the character into place. ActionSoureOpen then pops each source slot in turn through the
 * shared soureItemIndex. ActionItemCombin spins and shrinks the source list and starts
 * ActionResult. ActionResult goes on to the experience-bar level-up run, or, if the skip flag is
 * set, to SkipJobInfo, which opens the info popup. The isLight and isLevelAction flags record how
 * far the chain has got, so OnStopAllCoroutinesClick can decide what to restart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectEnchantJob_base : EffectSmithy_base
{		
	public Transform tranChara;
	
	public SYUserScript character;
	public float characterMoveTime;
	public float characterDelayTime;
	public tk2dSlicedSprite sprite_white_chara;
	
	public Vector3 characterStartPos;
	public Vector3 characterTargetPos;
	
	public int soureItemCount;
	public float soureItemDelayTime;
	public List<SoureSlot_tk2d> soureSlotList = new List<SoureSlot_tk2d>();
	public Transform tranSoureList;
	
	
	public Vector3 startScale;
	public Vector3 endScale;
	public Vector3 upScale;
	public float upEndTime = 0.1f;
	public float scaleEndTime;
	
	protected int soureItemIndex;
	
	
	public float resultDelayTime;
	
	public int level;
	public int levelUp;
	public tk2dUIProgressBar progressBarExp;
	
	public float levelUpSeepdTime = 0.2f;
	public float levelUpDelayTime = 0.2f;
	public GameObject objLevleUp;
		
	protected bool isLight;
	protected bool skip;
	private GameObject lightEffectObj;
	protected bool isLevelAction;
	
	/// <summary>
	/// Hides the character, band, background, exp bar, level-up object and every source slot, and
	/// clears skip so the skip click works again.
	/// </summary>
	public void initObject()
	{
		skip = false;
		character.gameObject.SetActive(false);
		sprite_white_chara.gameObject.SetActive(false);
		objUIRemove.objShopBg.SetActive(false);
		progressBarExp.gameObject.SetActive(false);
		objLevleUp.SetActive(false);
		
		for(int i = 0; soureSlotList.Count > i; i++)
		{
			soureSlotList[i].gameObject.SetActive(false);
		}
	}
	
	
	/// <summary>
	/// Grows the white band and then moves the character, both on one clock, then waits
	/// characterDelayTime and opens the first source slot.
	/// </summary>
	protected override IEnumerator ActionStart ()
	{
		//preActionSetting
		SoundManager.Instance.PlayJingleSound((int)BaseSoundController.SoundType.Sound.EquipEnchantResult);
		
		float startTime = Time.time;
		sprite_white_chara.gameObject.SetActive(true);
		
		
		while(true)
		{
			float time = Time.time - startTime;
			// Width stays at 1200 while the height is interpolated; for example, at time 0.1 the
			// height is 0.1/0.2·240 = 120.
			sprite_white_chara.dimensions = new Vector2(1200, ActionLoad(time,0.2f, 240, 0));
			if(time > 0.2f) 
				break;
			yield return null;
		}
		
		//Action_Obj		
		character.gameObject.SetActive(true);		
		
		character.runRun();
		while(true)
		{
			// startTime is not reset after the band step, so characterMoveTime counts from the
			// start of the band animation, including its 0.2 s.
			float time = Time.time - startTime;			
			
			Define_Action.Position.Action(character.transform, time, characterMoveTime, characterTargetPos, characterStartPos);
			
			if(time > characterMoveTime)
			{
				character.runIdle();
				break;
			}
			yield return null;
		}
		
		startTime = Time.time;
		while(true)
		{
			float time = Time.time - startTime;
			if(time > characterDelayTime)
			{
				break;
			}
			yield return null;
		}
		
		StartCoroutine(ActionSoureOpen(soureSlotList[soureItemIndex]));
	}
	
	/// <summary>
	/// Shows one source slot, scales it up, bounces it out to upScale and back, waits, then starts
	/// the next slot or the combine step, so slots open strictly in order.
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
					// Restarting the clock here times the return half of the bounce and the
					// following soureItemDelayTime wait.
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
	/// Waits 1 s, adds a money effect to each slot, then spins the source list in 0.5 s turns while
	/// it shrinks over 1 s; after that the slots are hidden, the character plays its win motion and
	/// ActionResult starts.
	/// </summary>
	protected IEnumerator ActionItemCombin()
	{
		SoundManager.Instance.PlayJingleSound(10);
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
			if(!Define_Action.Rotation.ActionForward(tranSoureList, time, endRotTime, 360f, 0f))
			{
				startRotTime = Time.time;	
			}
			
			time = Time.time - startTime;
			if(!Define_Action.Scale.Action(tranSoureList, time, endTime, Vector3.zero, Vector3.one))
			{
				for(int i = 0; soureSlotList.Count > i; i++)
				{
					soureSlotList[i].gameObject.SetActive(false);
				}
				
				break;	
			}
			yield return null;
		}
		
		character.runWin();		
		StartCoroutine(ActionResult());
	}
	
	
	/// <summary>
	/// Marks the light stage as started, shows the opening light for 3 s, adds particles, waits
	/// resultDelayTime, then branches on skip.
	/// </summary>
	protected IEnumerator ActionResult()
	{
		isLight = true;
		float startTime = Time.time;
		// ActionResult can be started again by the skip click, so any earlier light effect is
		// destroyed first to keep only one.
		if(lightEffectObj != null)
			DestroyImmediate(lightEffectObj);
		GameObject effectObj = SlotEffectLoad(tranChara, "SHOP_GACHA_EF_OPEN_LIGHT");
		lightEffectObj = effectObj;
		
		while(true)
		{
			float time = Time.time - startTime;
			if(time > 3f)
			{
				SlotEffectLoad(tranChara, "SHOP_ENCHANT_ITEM_PARTICLE");
				
				DestroyImmediate(effectObj);
				break;
			}
			yield return null;
		}
		
		startTime = Time.time;
		while(true)
		{
			float time = Time.time - startTime;
			if(time > resultDelayTime)
			{
				break;
			}
			yield return null;
		}
		
		// With no skip the level-up run plays; after a skip, only the delayed popup opens.
		if(!skip)
		{
			StartCoroutine(ActionExpUp());
		}
		else if(skip)
		{			
			StartCoroutine(SkipJobInfo());
		}
	}
	
	/// <summary>
	/// Waits 0.3 s, then opens the info popup.
	/// </summary>
	protected virtual IEnumerator SkipJobInfo()
	{
		float startTime = Time.time;
		while(true)
		{
			float time = Time.time - startTime;
			if(time > 0.3f)
			{
				OpenInfoPopup();
				break;
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// For each level, fills the exp bar from 0 to 1 over levelUpSeepdTime, then shows the gauge
	/// and level-up effects for 4 s. It repeats until level equals levelUp, then waits
	/// levelUpDelayTime; for example, level 3 with levelUp 5 gives two passes.
	/// </summary>
	protected virtual IEnumerator ActionExpUp()
	{
		isLevelAction = true;		
		progressBarExp.gameObject.SetActive(true);
		
		float startTime = Time.time;
		
		Transform tran = SlotEffectLoad(tranChara, "SHOP_GACHA_EF_ITEM_BACKLIGHT").transform;
		Vector3 localPosition = tran.localPosition;
		// Moves the backlight to z 30 so it sits at a different depth from the character.
		localPosition.z = 30f;
		tran.localPosition = localPosition;
		objLevleUp.SetActive(true);
		bool Level_UP_GAUGE = false;		
		
		while(true)
		{
			float time = Time.time - startTime;
			
			if(!Level_UP_GAUGE)
			{
				progressBarExp.Value = ActionExp(time, levelUpSeepdTime, 1f, 0f);
				if(time > levelUpSeepdTime)
				{
					Level_UP_GAUGE = true;
					startTime = Time.time;
					tran = SlotEffectLoad(progressBarExp.transform, "Level_UP_GAUGE").transform;
				
					// The level-up effect is destroyed by its own 4 s timer, separately from this
					// loop.
					StartCoroutine(ActionObjectDestroyImmediate(SlotEffectLoad(objLevleUp.transform, "Level_UP")));
					
					character.runWin();
				}
			}
			else
			{
				if(time > 4f)
				{
					// Removing the gauge effect before the next pass keeps one per level on screen
					// at a time.
					DestroyImmediate(tran.gameObject);//Level_UP_GAUGE
					Level_UP_GAUGE = false;
					level += 1;
					if(level == levelUp)
					{
						break;
					}
					else
					{					
						startTime = Time.time;					
					}					
				}
			}
			yield return null;
			
		}
		
		startTime = Time.time;
		while(true)
		{
			float time = Time.time - startTime;
			if(time > levelUpDelayTime)
			{
				break;
			}
			yield return null;
		}
		
	}
	protected virtual void OpenInfoPopup(){}
	
	/// <summary>
	/// Jumps to the result state. It stops all coroutines, sets the character idle at its target
	/// position, shows the full band and hides the slots. Before the light stage it restarts
	/// ActionResult cleanly; once the level-up run has begun, everything is stopped again, so no
	/// result sequence follows.
	/// </summary>
	public virtual void OnStopAllCoroutinesClick()
	{
		if(skip)	return;		
		skip = true;		
		StopAllCoroutines();
		SetUIPanel(0f);
		character.runIdle();
		
		for(int i = 0; soureSlotList.Count > i; i++)
		{
			soureSlotList[i].gameObject.SetActive(false);
		}
		
		character.transform.localPosition = characterTargetPos;
		character.gameObject.SetActive(true);
		sprite_white_chara.dimensions = new Vector2(1200, 240);
		sprite_white_chara.gameObject.SetActive(true);
				
		StartCoroutine(ActionResult());
		if(!isLight && !isLevelAction)
		{
			StopAllCoroutines();
			StartCoroutine(ActionResult());			
		}
		else if(isLevelAction)
		{
			StopAllCoroutines();			
		}
				
	}
	
	/// <summary>
	/// Waits 4 s and then destroys the given object; it is used for the level-up effect.
	/// </summary>
	protected IEnumerator ActionObjectDestroyImmediate(GameObject _obj)
	{
		float startTime = Time.time;
		while(true)
		{
			float time = Time.time - startTime;
			if(time > 4f)
			{
				DestroyImmediate(_obj);
				break;
			}			
			yield return null;
		}
	}
	/// <summary>
	/// Linear interpolation from _actionStar to _actionTarget over _actionPlayTime; at or after
	/// that time it returns the target exactly.
	/// </summary>
	protected float ActionLoad(float _time, float _actionPlayTime, float _actionTarget, float _actionStar)
	{
		if(_time < _actionPlayTime)
		{
			float time = _time / _actionPlayTime;
			float load = time * (_actionTarget - _actionStar) + _actionStar;
			return load;
		}
		else
		{
			return _actionTarget;
		}
	}
}
