/*
 * Once the next button is showing, a click closes all effects and opens the battle result layer.
 */
using UnityEngine;

public class EffectBattleWin : EffectBattleWin_Base {

	protected override void OnClick() {
		if (!nextButton) {
			return;
		}

		nextButton = false;
		buttonNext.SetActive(nextButton);

		SYEffectManager.Instance.closeAll();
		SYSceneManager.Instance.pushLayer(Layer_Index.BattleResult);
	}
}
