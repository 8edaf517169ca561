/*
 * Shows the logo object for 2.5 seconds, hides it, then replaces the current layer with the first
 * loading layer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectLogo : SYLayer {

	public GameObject obj;
	public override void init() {
		base.init();
		StartCoroutine(Action());
	}

	protected IEnumerator Action() {
		float startTime = Time.time;
		float endMoveTime = 2.5f;

		startTime = Time.time;
		while (true) {
			float time = Time.time - startTime;

			if (time > endMoveTime) {
				obj.SetActive(false);
				break;
			}

			yield return null;
		}

		end();
	}

	void end() {
		SYSceneManager.Instance.replaceLayer(Layer_Index.First_Loading);
	}

}
