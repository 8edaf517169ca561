/*
 * Shows "current stage / max stage" as digit sprites named textimage_ plus a digit, then animates
 * it. The name plate opens vertically while fading, and the number group slides in from x=1500.
 * After a one-second hold the group slides out, the plate closes, and only this effect is closed.
 * The coroutines run in a fixed chain: fade-in move, delay, then fade-out move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectBattleState : SYLayer {
	public Transform tran;

	public UISprite spriteEquipNameteckY;

	public UISprite spriteNumber1;

	public UISprite spriteNumber2;

	public UISprite spriteNumber3;

	public UISprite spriteNumber4;

	public override void init() {
		int nowStage = SYGameLogicProcess.Instance.NowStage;
		int maxStage = SYGameLogicProcess.Instance.MaxStage;

		// Two-digit stages are split into tens and ones; for example, 12 puts textimage_1 in
		// spriteNumber3 and textimage_2 in spriteNumber1. A single digit hides spriteNumber3 and
		// uses spriteNumber1 alone.
		if (nowStage >= 10) {
			int temp = nowStage / 10;
			int temp2 = nowStage % 10;

			spriteNumber3.spriteName = "textimage_" + temp;
			spriteNumber3.MakePixelPerfect();
			spriteNumber1.spriteName = "textimage_" + temp2;
			spriteNumber1.MakePixelPerfect();
		}
		else {
			spriteNumber3.gameObject.SetActive(false);
			spriteNumber1.spriteName = "textimage_" + nowStage;
			spriteNumber1.MakePixelPerfect();
		}

		// The max stage uses the opposite slots: tens go in spriteNumber2 and ones in
		// spriteNumber4. A single digit hides spriteNumber4 and goes in spriteNumber2.
		if (maxStage >= 10) {
			int temp = maxStage / 10;
			int temp2 = maxStage % 10;

			spriteNumber2.spriteName = "textimage_" + temp;
			spriteNumber2.MakePixelPerfect();
			spriteNumber4.spriteName = "textimage_" + temp2;
			spriteNumber4.MakePixelPerfect();
		}
		else {
			spriteNumber4.gameObject.SetActive(false);
			spriteNumber2.spriteName = "textimage_" + maxStage;
			spriteNumber2.MakePixelPerfect();
		}

		StartCoroutine(ActionFadeInMove());
	}

	protected IEnumerator ActionFadeInMove() {
		// The number group stays hidden until the plate has finished opening.
		tran.gameObject.SetActive(false);
		float startTime = Time.time;
		float endAlphaTime = 0.2f;
		float endMoveTime = 0.5f;

		// The plate starts with zero height, so the Y-scale animation opens it from a flat line.
		Vector3 startScale = new Vector3(1.0f, 0f, 1.0f);
		spriteEquipNameteckY.transform.localScale = startScale;
		while (true) {
			float time = Time.time - startTime;

			Define_Action.ColorAction.ActionA(spriteEquipNameteckY, time, endAlphaTime, 1f, 0f);
			Define_Action.Scale.ActionY(spriteEquipNameteckY.transform, time, endAlphaTime, 1f, 0f);
			if (time > endAlphaTime) {
				break;
			}

			yield return null;
		}

		tran.gameObject.SetActive(true);

		// The group is placed 1500 units to the right and moved to the center over 0.5 seconds;
		// the loop ends when Position.Action returns false.
		Vector3 startPos = new Vector3(1500f, 0f, 0f);
		Vector3 zeroPos = Vector3.zero;
		tran.localPosition = startPos;
		startTime = Time.time;
		while (true) {
			float time = Time.time - startTime;

			if (!Define_Action.Position.Action(tran, time, endMoveTime, zeroPos, startPos)) {
				break;
			}

			yield return null;
		}

		StartCoroutine(ActionDelay());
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

		StartCoroutine(ActionFadeOutMove());
	}

	protected IEnumerator ActionFadeOutMove() {
		float startTime = Time.time;
		float endAlphaTime = 0.2f;
		float endMoveTime = 0.5f;

		// The exit moves the group between the center and x=-1500, so it leaves to the left.
		Vector3 startPos = new Vector3(-1500f, 0f, 0f);
		Vector3 zeroPos = Vector3.zero;
		tran.localPosition = startPos;
		while (true) {
			float time = Time.time - startTime;

			if (!Define_Action.Position.Action(tran, time, endMoveTime, startPos, zeroPos)) {
				break;
			}

			yield return null;
		}

		// Y scale is reset to 1 before the plate closes, then alpha and Y scale are animated
		// together over 0.2 seconds.
		Vector3 startScale = new Vector3(1.0f, 1.0f, 1.0f);
		spriteEquipNameteckY.transform.localScale = startScale;
		startTime = Time.time;
		while (true) {
			float time = Time.time - startTime;

			Define_Action.ColorAction.ActionA(spriteEquipNameteckY, time, endAlphaTime, 0f, 1f);
			Define_Action.Scale.ActionY(spriteEquipNameteckY.transform, time, endAlphaTime, 0f, 1f);

			if (time > endAlphaTime) {
				break;
			}

			yield return null;
		}

		FadeOutMove();
	}

	protected void FadeOutMove() {
		// Uses close() rather than closeAll(), unlike the mission title and battle start effects.
		SYEffectManager.Instance.close();
	}
}
