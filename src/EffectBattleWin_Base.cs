/*
 * Runs the shared win sequence. The win object and next button start hidden, and the white sprite
 * fades over one second. Then jingle 12 plays and the win object appears. After 1.5 more seconds
 * nextButton is set and the button is shown. OnClick acts only while nextButton is true and clears
 * it first, so repeat clicks are ignored; subclasses override it to choose the next layer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectBattleWin_Base : SYLayer {
	public GameObject buttonNext;

	public EffectBattleWin_tk2d battleWin;

	public UISprite spriteWhite;

	protected bool nextButton;

	public override void init(Dictionary<string, object> _dic) {
		nextButton = false;
		base.init();
		// The dictionary must hold a GameObject under tk2dObjTop that carries
		// EffectBattleWin_tk2d, because the coroutine reads its objWin right away.
		battleWin = ((GameObject) _dic["tk2dObjTop"]).GetComponent<EffectBattleWin_tk2d>();
		buttonNext.SetActive(nextButton);
		StartCoroutine(ActionButtonFadeIn());
	}

	protected IEnumerator ActionButtonFadeIn() {
		float startTime = Time.time;
		float endAlphaTime = 1.5f;

		// The white fade lasts 1 second, then the button waits another 1.5 seconds, about 2.5
		// seconds in total.
		float endTime = 1f;
		battleWin.objWin.SetActive(false);
		while (true) {
			float time = Time.time - startTime;

			if (!Define_Action.ColorAction.ActionA(spriteWhite, time, endTime, 1f, 0f)) {
				break;
			}

			yield return null;
		}

		SoundManager.Instance.PlayJingleSound(12);
		battleWin.objWin.SetActive(true);
		startTime = Time.time;
		while (true) {
			float time = Time.time - startTime;
			if (time > endAlphaTime) {
				nextButton = true;
				buttonNext.SetActive(nextButton);
				break;
			}

			yield return null;
		}
	}

	protected virtual void OnClick() {
		if (!nextButton) {
			return;
		}

		nextButton = false;
		buttonNext.SetActive(nextButton);

		SYEffectManager.Instance.closeAll();
	}
}
