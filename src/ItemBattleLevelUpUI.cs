/*
 * Shows a level-up popup for one character by comparing its previous and current data. SetLevelUI
 * fills each label pair with the new value and the gain, and starts the scale-in animation. Update
 * spins an effect sprite in a repeating loop. A click runs the scale-out and then sends
 * "OnLevelUpClick" to the object given to init. The `action` flag blocks clicks while either
 * animation runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemBattleLevelUpUI : MonoBehaviour {


	public Transform	tran;
	public UISprite	spriteEffect;

	public LabelTextGroup	labelLevel;
	public LabelTextGroup	labelHp;
	public LabelTextGroup	labelAtk;
	public LabelTextGroup	labelDef;
	public LabelTextGroup	labelStr;
	public LabelTextGroup	labelDex;
	public LabelTextGroup	labelMnd;
	public LabelTextGroup	labelVit;
	public LabelTextGroup	labelInt;
	public LabelTextGroup	labelSpd;

	public UITexture	spriteChara;


	/// <summary>
	/// Duration of one effect spin in Update; each time the rotation helper returns false, the
	/// start time resets and the spin repeats.
	/// </summary>
	float endTime = 1.5f;

	float startTime;

	/// <summary>
	/// Turns on the effect spin in Update; only init sets it, and nothing here clears it.
	/// </summary>
	bool levelUpCheck;
	/// <summary>
	/// Object that receives "OnLevelUpClick" once the close animation ends; only init sets it.
	/// </summary>
	GameObject clickRecvTarget;

	/// <summary>
	/// True while a popup animation runs, and OnClick ignores clicks while it is set;
	/// ActionPopupClose sets it again at the end, so later clicks are ignored too.
	/// </summary>
	bool action = false;

	/// <summary>
	/// Records the spin start time and the click receiver before filling the labels, so both are
	/// ready before any click or frame.
	/// </summary>
	public void init( string _id , GameObject _clickRecvTarget )
	{
		action = true;
		levelUpCheck = true;

		startTime = Time.time;
		clickRecvTarget = _clickRecvTarget;
		SetLevelUI( _id );
	}


	public void SetLevelUI ( string _id ) {

		action = true;
		StartCoroutine(ActionPopupOpen());

		// Takes the current and previous snapshots of the same character; both must contain
		// "level" and "stat", and int.Parse throws if the level text is not an integer.
		Dictionary<string,object> charData = SYGameDataManager.Instance.CharacterInfo.getCharacterData( _id );
		Dictionary<string,object> beforeCharData = SYGameDataManager.Instance.CharacterInfo.getOldCharacterData( _id );

		int before_level = int.Parse(beforeCharData["level"].ToString());

		spriteChara.mainTexture = Defien_Character.GetCharaImg(_id);
		spriteChara.MakePixelPerfect();


		// Attack and defence totals depend on equipment, so the mounted equipment is resolved once
		// and then applied to both stat sets.
		Dictionary<string,object> characterMountInfo = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentMountInfo( _id );
		Define_Equip equip = new Define_Equip();
		equip.setEquipItem(characterMountInfo, SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentList());

		Define_Status beforeStatus = new Define_Status();
		beforeStatus.setStatus((Dictionary<string, object>)beforeCharData["stat"]);

		int after_level =	int.Parse(charData["level"].ToString());

		Define_Status afterStatus = new Define_Status();
		afterStatus.setStatus((Dictionary<string, object>)charData["stat"]);


		// Each gain is new minus old, e.g. STR 12 → 15 gives 3.
		int levelVal = after_level - before_level;
		float strVal = afterStatus.STR - beforeStatus.STR;
		float dexVal = afterStatus.DEX - beforeStatus.DEX;
		float hpVal = afterStatus.HP - beforeStatus.HP;
		float vitVal = afterStatus.VIT - beforeStatus.VIT;
		float spdVal = afterStatus.SPD - beforeStatus.SPD;
		float intVal = afterStatus.INT - beforeStatus.INT;
		float mndVal = afterStatus.MND - beforeStatus.MND;


		float atkTotal = equip.getTotalAttack(afterStatus);
		float defTotal = equip.getTotalDefance(afterStatus);

		// The same equipment is applied to both stat sets, so the attack and defence gains reflect
		// only the stat change.
		float atkVal = atkTotal - equip.getTotalAttack(beforeStatus);
		float defVal = defTotal - equip.getTotalDefance(beforeStatus);



		// The level row shows the old and new levels, while the other rows show the new value
		// followed by the gain.
		labelLevel.labelOld.text = before_level.ToString();
		labelLevel.labelUp.text = after_level.ToString();

		labelHp.labelOld.text = afterStatus.HP.ToString("N0");
		// "[ff0000]" is colour markup for the label, and "N0" rounds to a whole number with group
		// separators, e.g. 1234.6 → "1,235".
		labelHp.labelUp.text = "[ff0000](+" + hpVal.ToString("N0") + ")";

		labelAtk.labelOld.text = atkTotal.ToString("N0");
		labelAtk.labelUp.text = "[ff0000](+" + atkVal.ToString("N0") + ")";

		labelDef.labelOld.text = defTotal.ToString("N0");
		labelDef.labelUp.text = "[ff0000](+" + defVal.ToString("N0") + ")";

		labelStr.labelOld.text = afterStatus.STR.ToString("N0");
		labelStr.labelUp.text = "[ff0000](+" + strVal.ToString("N0") + ")";

		labelDex.labelOld.text = afterStatus.DEX.ToString("N0");
		labelDex.labelUp.text = "[ff0000](+" + dexVal.ToString("N0") + ")";

		labelSpd.labelOld.text = afterStatus.SPD.ToString("N0");
		labelSpd.labelUp.text = "[ff0000](+" + spdVal.ToString("N0") + ")";

		labelVit.labelOld.text = afterStatus.VIT.ToString("N0");
		labelVit.labelUp.text = "[ff0000](+" + vitVal.ToString("N0") + ")";

		labelInt.labelOld.text = afterStatus.INT.ToString("N0");
		labelInt.labelUp.text = "[ff0000](+" + intVal.ToString("N0") + ")";

		labelMnd.labelOld.text = afterStatus.MND.ToString("N0");
		labelMnd.labelUp.text = "[ff0000](+" + mndVal.ToString("N0") + ")";
	}



	void Update () {

		if ( levelUpCheck )
		{
			float time = Time.time - startTime;
			if ( !Define_Action.Rotation.ActionForward(spriteEffect.transform, time, endTime, 360f, 0f) )
			{
				startTime = Time.time;
			}
		}
	}


	/// <summary>
	/// Shadows the field timers with a 0.3 s local duration, so the effect spin timing is
	/// untouched. It steps the scale each frame until the elapsed time passes 0.3 s, then clears
	/// `action` so clicks are accepted.
	/// </summary>
	public IEnumerator ActionPopupOpen()
	{
		action = true;
		float startTime = Time.time;
		float endTime = 0.3f;
		while (true)
		{
			float time = Time.time - startTime;
			Define_Action.Scale.Action(tran, time, endTime, Vector3.one, Vector3.zero);
			if ( time > endTime )
			{
				break;
			}
			yield return null;
		}
		action = false;
	}

	/// <summary>
	/// Runs the 0.3 s scale animation, then notifies the receiver. With DontRequireReceiver, a
	/// receiver that lacks the method raises no error.
	/// </summary>
	public IEnumerator ActionPopupClose()
	{
		action = true;
		float startTime = Time.time;
		float endTime = 0.3f;
		while (true)
		{
			float time = Time.time - startTime;
			Define_Action.Scale.Action(tran, time, endTime, Vector3.zero, Vector3.one);

			if ( time > endTime )
			{
				action = true;
				clickRecvTarget.SendMessage("OnLevelUpClick" , SendMessageOptions.DontRequireReceiver );
				break;
			}
			yield return null;
		}
	}

	void OnClick()
	{
		if ( action ) return;

		action = true;
		StartCoroutine( ActionPopupClose() );
	}

	/// <summary>
	/// Serializable so the two labels of each group can be assigned in the Unity inspector.
	/// </summary>
	[System.Serializable]
	public class LabelTextGroup
	{
		public UILabel labelOld;
		public UILabel labelUp;
	}
}
