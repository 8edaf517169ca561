using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Battle start effect: shows for three seconds, then closes all effects.
/// </summary>
public class EffectBattleStart : SYLayer {

	public override void init() {
		base.init();
		StartCoroutine(Action());
	}

	protected IEnumerator Action() {
		float startTime = Time.time;
		float endAlphaTime = 3f;
		while (true) {
			float time = Time.time - startTime;
			if (time > endAlphaTime) {
				SYEffectManager.Instance.closeAll();
				break;
			}

			yield return null;
		}
	}
}
