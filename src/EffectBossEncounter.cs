/*
 * Plays jingle 17 and closes this effect just over three seconds later; init does not call
 * base.init().
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectBossEncounter : SYLayer {
	public override void init() {
		SoundManager.Instance.PlayJingleSound(17);
		
		StartCoroutine(ActionButtonFadeIn());
	}

	protected IEnumerator ActionButtonFadeIn() {
		float startTime = Time.time;
		float endAlphaTime = 3f;
		while (true) {
			float time = Time.time - startTime;
			if (time > endAlphaTime) {
				SYEffectManager.Instance.close();
				break;
			}

			yield return null;
		}
	}
}
