/*
 * Once the next button is showing, a click closes all effects and opens the PvP result layer.
 */
using UnityEngine;

public class EffectPvpWin : EffectBattleWin_Base {

	protected override void OnClick() {
		if (!nextButton) {
			return;
		}

		nextButton = false;
		buttonNext.SetActive(nextButton);

		SYEffectManager.Instance.closeAll();
		
		SYSceneManager.Instance.pushLayer(Layer_Index.PvpResult);
	}
}
