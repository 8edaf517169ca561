/*
 * Once the next button is showing, a click closes all effects and opens the raid job result layer.
 */
using UnityEngine;

public class EffectRaidWin : EffectBattleWin_Base {
	protected override void OnClick() {
		if (!nextButton) {
			return;
		}

		nextButton = false;
		buttonNext.SetActive(nextButton);

		SYEffectManager.Instance.closeAll();
		SYSceneManager.Instance.pushLayer(Layer_Index.RaidJobResult);
	}
}
