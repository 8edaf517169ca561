/*
 * Shows the total raid damage followed by text entry 22018, but only if that entry exists. After a
 * 0.2-second wait the layer waits for the next click. The click waits a frame, closes all effects,
 * and pushes the mission layer when backup data exists, otherwise the main layer.
 */
using UnityEngine;

public class EffectRaidNext : EffectBattleUI {

	public UILabel label;
	
	public override void init() {
		base.init();
		if (SYGameInfoManager.Instance.getInfoByKey("text_list", "22018") != null ) {
			SYRaidLogicProcess.Instance.getTotalDamage().ToString("###,##0");
			
			// For example, a damage of 1500 shows "1,500" directly followed by the looked-up text.
			label.text = SYRaidLogicProcess.Instance.getTotalDamage().ToString("###,##0") + SYGameInfoManager.Instance.getInfoByKey("text_list", "22018").ToString();
		}
		StartCoroutine(ActionFadeIn());
	}

	protected override void FadeIn() {
	}

	protected override void FadeOut() {
		SYEffectManager.Instance.closeAll();
		if (SYGameLogicProcess.Instance.IsBackupData()) {
			SYSceneManager.Instance.pushLayer(Layer_Index.Mission);
		}
		else {
			SYSceneManager.Instance.pushLayer(Layer_Index.Main);
		}
	}

	private void OnNextClick() {
		StartCoroutine(ActionFadeOut());
	}
}
