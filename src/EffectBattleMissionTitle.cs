/*
 * Plays the mission intro. A black sprite fades, then the title label fades in, waits one second
 * and fades out, and finally the top and bottom black bars slide before every effect closes. The
 * label shows the mission name and dungeon name, looked up by dungeon ID. Each step starts the
 * next when it ends: ActionFadeInMove, FadeInMove, ActionDelay, Delay, ActionFadeOutMove, then
 * FadeOutMove.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectBattleMissionTitle : SYLayer {
	public UISprite spriteBlack;

	public UISprite spriteBlackTop;

	public UISprite spriteBlackBottom;

	public UILabel labelMissionTitle;

	public override void init() {
		base.init();
		StartCoroutine(ActionFadeInMove());

		int missionType = SYGameLogicProcess.Instance.MissionType;
		string dungeonID = SYGameLogicProcess.Instance.DungeonID;
		
		// Type 2 reads the daily mission table; type 1 and every other value read mission_list.
		string type = null;
		if (missionType == 1) {
			type = "mission_list";
		}
		else if (missionType == 2) {
			type = "mission_daily_list";
		}
		else {
			type = "mission_list";
		}

		// Finds the row whose dungeon_id equals the current dungeon ID. The cast and the two key
		// reads below assume that a dictionary row with name and dungeon_name was found.
		Dictionary<string, object> DungeonInfo =
			(Dictionary<string, object>) SYGameInfoManager.Instance.getInfoByAnyKey(type, dungeonID, "dungeon_id");
		string name = DungeonInfo["name"].ToString();

		string dungeonName = DungeonInfo["dungeon_name"].ToString();
		labelMissionTitle.text = name + "\n" + dungeonName;
	}

	protected IEnumerator ActionFadeInMove() {
		float startTime = Time.time;
		float endAlphaTime = 0.2f;
		labelMissionTitle.gameObject.SetActive(false);
		spriteBlack.gameObject.SetActive(true);
		while (true) {
			float time = Time.time - startTime;

			if (!Define_Action.ColorAction.ActionA(spriteBlack, time, endAlphaTime, 0f, 1f)) {
				break;
			}

			yield return null;
		}

		// The black sprite is hidden before the label is shown, so the two never appear together.
		spriteBlack.gameObject.SetActive(false);
		labelMissionTitle.gameObject.SetActive(true);
		startTime = Time.time;
		while (true) {
			float time = Time.time - startTime;
			Color color = labelMissionTitle.color;
			labelMissionTitle.color = Define_Action.ColorAction.CommonActionA(color, time, endAlphaTime, 1f, 0f);
			// The color is written before the time check, so the last frame applies the end alpha
			// before the loop exits.
			if (time > endAlphaTime) {
				break;
			}

			yield return null;
		}

		FadeInMove();
	}

	protected IEnumerator ActionDelay() {
		float startTime = Time.time;
		float delayTime = 1f;
		while (true) {
			float time = Time.time - startTime;
			if (time > delayTime) {
				break;
			}

			yield return null;
		}

		Delay();
	}

	protected IEnumerator ActionFadeOutMove() {
		float startTime = Time.time;
		float endMoveTime = 0.3f;
		while (true) {
			float time = Time.time - startTime;
			Color color = labelMissionTitle.color;
			labelMissionTitle.color = Define_Action.ColorAction.CommonActionA(color, time, endMoveTime, 0f, 1f);
			if (time > endMoveTime) {
				break;
			}

			yield return null;
		}


		startTime = Time.time;
		while (true) {
			float time = Time.time - startTime;

			// Over one second each bar moves on Y between 420 and 320 units. The bottom bar
			// mirrors the top bar with negative values.
			Define_Action.Position.ActionY(spriteBlackTop.transform, time, 1f, 420f, 320f);
			Define_Action.Position.ActionY(spriteBlackBottom.transform, time, 1f, -420f, -320f);
			if (time > 1f) {
				break;
			}

			yield return null;
		}

		FadeOutMove();
	}

	protected void FadeInMove() {
		StartCoroutine(ActionDelay());
	}

	protected void Delay() {
		StartCoroutine(ActionFadeOutMove());
	}

	protected void FadeOutMove() {
		// Closes every open effect, not just this one.
		SYEffectManager.Instance.closeAll();
	}
}
