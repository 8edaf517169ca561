/*
 * Picks a raid end flow from getRaidAttackResult. A nonzero result waits 0.2 seconds and shows the
 * info panel; the OK click hides the panel, waits a frame, closes effects and opens the raid list.
 * A zero result hides tranSprite, shows the label, and fills the damage text but keeps it hidden.
 * The next button then appears after one frame, and its click waits a frame, closes effects and
 * turns the raid game layer's buttons back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectRaidFailure : EffectBattleUI {
	public GameObject objInfo;

	public UISprite spritelabel;

	public UILabel labeldamage;

	public GameObject buttonNext;

	public override void init() {
		base.init();
		if (SYGameDataManager.Instance.getRaidAttackResult() != 0) {
			objInfo.SetActive(false);
			StartCoroutine(ActionFadeIn());
			spritelabel.gameObject.SetActive(false);
		}
		else if (SYGameDataManager.Instance.getRaidAttackResult() == 0) {
			tranSprite.gameObject.SetActive(false);
			objInfo.SetActive(false);
			StartCoroutine(ActionFadeInFailure());
			spritelabel.gameObject.SetActive(true);
			// "###,##0" adds thousands separators and keeps at least one digit; for example,
			// 1234567 becomes "1,234,567" and 0 becomes "0".
			labeldamage.text = Define.GetSYServerText(22018, SYRaidLogicProcess.Instance.getTotalDamage().ToString("###,##0"));
			labeldamage.gameObject.SetActive(false);
		}
	}

	protected override void FadeIn() {
		objInfo.SetActive(true);
	}

	protected override void FadeOut() {
		SYEffectManager.Instance.closeAll();
		SYSceneManager.Instance.pushLayer(Layer_Index.RaidList);
	}

	private void OnOkClick() {
		objInfo.SetActive(false);
		StartCoroutine(ActionFadeOut());
	}

	private void OnNextClick() {
		buttonNext.SetActive(false);
		StartCoroutine(ActionFadeOutFailure());
	}

	public void FadeOutFailure() {
		SYEffectManager.Instance.closeAll();
		SYRaidLogicProcess.Instance.GameLayer.buttonEnabled(true);
	}

	public void FadeInFailure() {
		buttonNext.SetActive(true);
	}

	protected IEnumerator ActionFadeInFailure() {
		while (true) {
			yield return null;
			break;
		}

		FadeInFailure();
	}

	protected IEnumerator ActionFadeOutFailure() {
		while (true) {
			yield return null;
			break;
		}

		FadeOutFailure();
	}
}
