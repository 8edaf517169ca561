/*
 * Holds the win object that EffectBattleWin_Base hides and reveals.
 */
using UnityEngine;

public class EffectBattleWin_tk2d : SYLayer {
	public GameObject objWin;

	public override void init() {
		base.init();
	}
}
