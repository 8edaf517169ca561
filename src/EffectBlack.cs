/*
 * Flashes a black sprite. It starts at alpha 0, fades over a fixed 0.2 seconds, holds fully opaque
 * for 0.05 seconds, fades again over effectendTime, and then closes only this effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectBlack : SYLayer {
	public UISprite spriteBlack;

	private float effectendTime = 0.2f;
	public override void init() {
		base.init();
		effectendTime = 0.2f;
		StartCoroutine(Action());
	}

	public override void init(Dictionary<string, object> _dic) {
		// Parses endTime from the dictionary, so "0.5" gives a 0.5-second second fade. This
		// overload does not call base.init().
		effectendTime = float.Parse(_dic["endTime"].ToString());
		StartCoroutine(Action());
	}


	protected IEnumerator Action() {
		float startTime = Time.time;
		// The first fade always takes 0.2 seconds, whatever effectendTime is.
		float endTime = 0.2f;
		spriteBlack.color = new Color(spriteBlack.color.r, spriteBlack.color.g, spriteBlack.color.b, 0);
		while (true) {
			float time = Time.time - startTime;

			if (!Define_Action.ColorAction.ActionA(spriteBlack, time, endTime, 1f, 0f)) {
				break;
			}

			yield return null;
		}

		spriteBlack.color = new Color(spriteBlack.color.r, spriteBlack.color.g, spriteBlack.color.b, 1);
		yield return new WaitForSeconds(0.05f);

		startTime = Time.time;
		while (true) {
			float time = Time.time - startTime;

			if (!Define_Action.ColorAction.ActionA(spriteBlack, time, effectendTime, 0f, 1f)) {
				break;
			}

			yield return null;
		}

		SYEffectManager.Instance.close();
	}
}
