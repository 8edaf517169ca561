/*
 * Plays the exchange animation as a chain of coroutines. Source slots pop open one by one and then
 * fly into a cube effect in the order given by moveIndex. The cube switches to its second
 * animation, a light flashes, and finally the main slot fades in and OpenInfoPopup is called. Each
 * stage starts the next when it finishes, sharing soureItemIndex as the cursor. InitObject has to
 * run first, and the skip click destroys the cube pieces before jumping to ActionResult.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffecExchange_base : EffectSmithy_base {
	public SoureSlot_tk2d mainEquipSlot;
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
	/// Cursor shared by the open and combine stages; it is reset to 0 between them.
	/// </summary>
	protected int soureItemIndex = 0;
	public Transform objCube;
	public float cubeDelayTime;
	public Transform tranLIGHT;
	/// <summary>
	/// Set once the result stage begins, so a later skip click is ignored.
	/// </summary>
	protected bool skip = false;

	/// <summary>
	/// Preset local positions for the source slots; InitObject uses list N when soureItemCount is
	/// N.
	/// </summary>
	public List<Vector3> item1SoureTargetPos = new List<Vector3>();
	public List<Vector3> item2SoureTargetPos = new List<Vector3>();
	public List<Vector3> item3SoureTargetPos = new List<Vector3>();
	public List<Vector3> item4SoureTargetPos = new List<Vector3>();
	public List<Vector3> item5SoureTargetPos = new List<Vector3>();

	/// <summary>
	/// Combine order for each source count, read in sequence by ActionItemCombin; each entry is an
	/// index into soureSlotList, so a list of 2, 0, 1 would send slot 2 first, then slot 0, then
	/// slot 1.
	/// </summary>
	public List<int> moveIndex1 = new List<int>();
	public List<int> moveIndex2 = new List<int>();
	public List<int> moveIndex3 = new List<int>();
	public List<int> moveIndex4 = new List<int>();
	public List<int> moveIndex5 = new List<int>();

	/// <summary>
	/// The order list chosen for the current count once every source slot is open.
	/// </summary>
	protected List<int> moveIndex = new List<int>();

	/// <summary>
	/// Cube animation and its two extra effect objects; ActionResult and the skip click destroy
	/// them, and ActionResult checks the animation for null to decide whether to wait on the cube.
	/// </summary>
	public UnityEngine.Animation SHOP_ALCHEMY_CUBE = null;
	public UnityEngine.GameObject SHOP_ALCHEMY_CUBE_a = null;
	public UnityEngine.GameObject SHOP_ALCHEMY_CUBE_b = null;

	/// <summary>
	/// Seconds ActionResult waits on the cube before loading the light.
	/// </summary>
	public float cubeTime = 3;
	protected int success = 1;

	/// <summary>
	/// Hides the background, the main slot and every source slot, then places source slot i at
	/// entry i of the position list matching soureItemCount.
	/// </summary>
	protected void InitObject()
	{
		skip = false;
		objUIRemove.objShopBg.SetActive(false);
		mainEquipSlot.gameObject.SetActive(false);
		
		for(int i = 0; i< soureSlotList.Count; i++)
		{
			soureSlotList[i].gameObject.SetActive(false);
		}
		List<Vector3> SoureTargetPos = null;
		if(soureItemCount == 1) SoureTargetPos = item1SoureTargetPos;
		else if(soureItemCount == 2) SoureTargetPos = item2SoureTargetPos;
		else if(soureItemCount == 3) SoureTargetPos = item3SoureTargetPos;
		else if(soureItemCount == 4) SoureTargetPos = item4SoureTargetPos;
		else if(soureItemCount == 5) SoureTargetPos = item5SoureTargetPos;
		for(int i = 0; i < SoureTargetPos.Count; i++)
		{
			soureSlotList[i].transform.localPosition = SoureTargetPos[i];
		}
		
	}
	
	
	/// <summary>
	/// Waits a single frame after the sound and then opens the first source slot; unlike the evolve
	/// effect, the main slot stays hidden until the final stage.
	/// </summary>
	protected override IEnumerator ActionStart()
	{
		SoundManager.Instance.PlayJingleSound((int)BaseSoundController.SoundType.Sound.EquipEnchantResult);
		
		while(true)
		{
			yield return 0;
			break ;
		}

		StartCoroutine(ActionSoureOpen(soureSlotList[soureItemIndex]));
		
	}
	
	/// <summary>
	/// Same pop-open and bounce as the evolve effect, opening one slot per call and chaining
	/// through soureItemCount slots.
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
		soureItemIndex++;
		if(soureItemIndex < soureItemCount)
		{
			StartCoroutine(ActionSoureOpen(soureSlotList[soureItemIndex]));	
		}
		else
		{
			// Resets the cursor, loads the cube and plays its first animation so it runs while the
			// sources fly in; combining starts with the slot at moveIndex[0].
			soureItemIndex = 0;
			if(soureItemCount == 1) moveIndex = moveIndex1;
			else if(soureItemCount == 2) moveIndex = moveIndex2;
			else if(soureItemCount == 3) moveIndex = moveIndex3;
			else if(soureItemCount == 4) moveIndex = moveIndex4;
			else if(soureItemCount == 5) moveIndex = moveIndex5;
			SHOP_ALCHEMY_CUBE =SlotEffectLoad(objCube, "SHOP_ALCHEMY_CUBE").GetComponent<UnityEngine.Animation>();
			SHOP_ALCHEMY_CUBE.Play("SHOP_ALCHEMY_CUBE_ani01");
			StartCoroutine(ActionItemCombin(soureSlotList[moveIndex[soureItemIndex]]));
		}
	}
	/// <summary>
	/// Shrinks and moves the chosen source slot into the centre over soureItemMoveTime, pulses the
	/// main slot, hides the source, and after soureItemDelayTime continues with the next entry of
	/// moveIndex; after the last entry it starts ActionCube.
	/// </summary>
	protected IEnumerator ActionItemCombin(SoureSlot_tk2d _soureSlot)
	{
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
				DestroyImmediate(effectObj);
				break;		//카드 열린연후의 ㅌㅣㅁ	
			}
			yield return 0;
		}
		
		soureItemIndex++;
		if(soureItemIndex < soureItemCount)
		{
			StartCoroutine(ActionItemCombin(soureSlotList[moveIndex[soureItemIndex]]));	
		}
		else
		{
			StartCoroutine(ActionCube());
		}
	}
	/// <summary>
	/// Waits cubeDelayTime, switches the cube to its second animation, loads the a and b parts, and
	/// then moves on to the result.
	/// </summary>
	protected IEnumerator ActionCube()
	{
		SoundManager.Instance.PlayJingleSound((int)BaseSoundController.SoundType.Sound.Box);

		float startTime = Time.time;
		while(true)
		{
			float time = Time.time - startTime;
			if(time > cubeDelayTime) 
			{
				
				SHOP_ALCHEMY_CUBE.Play("SHOP_ALCHEMY_CUBE_ani02");
				SHOP_ALCHEMY_CUBE_a = SlotEffectLoad(objCube, "SHOP_ALCHEMY_CUBE_a");
				SHOP_ALCHEMY_CUBE_b = SlotEffectLoad(objCube, "SHOP_ALCHEMY_CUBE_b");
				
				break;		//카드 열린연후의 ㅌㅣㅁ	
			}
			yield return 0;
		}
		StartCoroutine(ActionResult());
	}
	
	protected virtual IEnumerator ActionResult()
	{
		skip = true;
		float startTime = Time.time;
		GameObject effectObj;
		// After a skip the cube has been removed with DestroyImmediate, and Unity's null
		// comparison treats a destroyed object as null, so the skip path takes the else branch and
		// shows the light at once.
		if(SHOP_ALCHEMY_CUBE != null)
		{
			while(true)
			{
				float time = Time.time - startTime;
				if(time > cubeTime)
				{
					effectObj = SlotEffectLoad(tranLIGHT, "SHOP_GACHA_EF_OPEN_LIGHT");
					break;
				}
				yield return 0;
			}
			// If the cube animation is still running, this waits for it to stop and then destroys
			// the cube and whichever parts exist.
			if(SHOP_ALCHEMY_CUBE.isPlaying)
			{
				while(true)
				{
					if(!SHOP_ALCHEMY_CUBE.isPlaying)
					{
						if(SHOP_ALCHEMY_CUBE_a != null) DestroyImmediate(SHOP_ALCHEMY_CUBE_a.gameObject);
						if(SHOP_ALCHEMY_CUBE_b != null) DestroyImmediate(SHOP_ALCHEMY_CUBE_b.gameObject);
						DestroyImmediate(SHOP_ALCHEMY_CUBE.gameObject);
						break;
					}
					yield return 0;
				}
			}
			else
			{
				DestroyImmediate(SHOP_ALCHEMY_CUBE.gameObject);
			}
		}
		else
		{
			effectObj = SlotEffectLoad(tranLIGHT, "SHOP_GACHA_EF_OPEN_LIGHT");
		}
		// The light stays for 2 seconds and is then destroyed before the main slot opens.
		startTime = Time.time;
		while(true)
		{
			float time = Time.time - startTime;
			if(time > 2)
			{
				DestroyImmediate(effectObj);
				break;
			}
			yield return 0;
		}
		StartCoroutine(ActionItemOpen());
	}
	
	/// <summary>
	/// Grows the main slot from zero to full size while fading it in over mainEquipOpenTime, adds
	/// the light, highlight and particle effects, then calls the OpenInfoPopup hook.
	/// </summary>
	protected IEnumerator ActionItemOpen()
	{
		mainEquipSlot.gameObject.SetActive(true);
		mainEquipSlot.transform.localPosition = Vector3.zero;
		mainEquipSlot.transform.localScale = Vector3.zero;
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
			
			if(time > mainEquipOpenTime)
			{
				SlotEffectLoad(tran, "SHOP_ENCHANT_ITEM_LIGHT");
				SlotEffectLoad(mainEquipSlot.transform, "SHOP_ENCHANT_ITEM_HIGHLIGHT");
				SlotEffectLoad(mainEquipSlot.transform, "SHOP_ENCHANT_ITEM_PARTICLE");
				break ;
			}
			yield return 0;
		}

		OpenInfoPopup();
		
	}
	/// <summary>
	/// Skip handler: stops all stages, hides the sources, and destroys any cube pieces before
	/// starting ActionResult, which then takes the no-cube branch; the main slot is left hidden for
	/// ActionItemOpen to reveal.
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
		if(SHOP_ALCHEMY_CUBE_a != null) DestroyImmediate(SHOP_ALCHEMY_CUBE_a.gameObject);
		if(SHOP_ALCHEMY_CUBE_b != null) DestroyImmediate(SHOP_ALCHEMY_CUBE_b.gameObject);
		if(SHOP_ALCHEMY_CUBE != null) DestroyImmediate(SHOP_ALCHEMY_CUBE.gameObject);
		
		StartCoroutine(ActionResult());
	}
	/// <summary>
	/// Empty hook called at the end of ActionItemOpen, for subclasses to override.
	/// </summary>
	protected virtual void OpenInfoPopup()
	{

	}
}
