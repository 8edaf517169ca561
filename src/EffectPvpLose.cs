/*
 * Runs the PvP loss sequence. The lose object and next button start hidden, and the white sprite
 * fades over one second. Then jingle 14 plays and the lose object appears. After 1.5 more seconds
 * the next button is shown. A click hides the button, closes every effect and opens the PvP result
 * layer; unlike the win base, no flag blocks the click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectPvpLose : SYLayer {
	public GameObject buttonNext;

	public EffectBattleLose_tk2d battleWin;

	public UISprite spriteWhite;

	public override void init(Dictionary<string, object> _dic) {
		base.init();
		// The dictionary must hold a GameObject under tk2dObjTop that carries
		// EffectBattleLose_tk2d.
		battleWin = ((GameObject) _dic["tk2dObjTop"]).GetComponent<EffectBattleLose_tk2d>();
		buttonNext.SetActive(false);
		StartCoroutine(ActionButtonFadeIn());
	}

	protected IEnumerator ActionButtonFadeIn() {
		float startTime = Time.time;
		float endAlphaTime = 1.5f;

		float endTime = 1f;
		battleWin.objLose.SetActive(false);
		while (true) {
			float time = Time.time - startTime;

			if (!Define_Action.ColorAction.ActionA(spriteWhite, time, endTime, 1f, 0f)) {
				break;
			}

			yield return null;
		}

		SoundManager.Instance.PlayJingleSound(14);
		battleWin.objLose.SetActive(true);
		startTime = Time.time;
		while (true) {
			float time = Time.time - startTime;
			if (time > endAlphaTime) {
				buttonNext.SetActive(true);
				break;
			}

			yield return null;
		}
	}

	private void OnClick() {
		buttonNext.SetActive(false);

		SYEffectManager.Instance.closeAll();
		SYSceneManager.Instance.pushLayer(Layer_Index.PvpResult);
	}
}
