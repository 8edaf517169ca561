/*
 * Holds the lose object that EffectPvpLose hides and reveals; both init overloads do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectBattleLose_tk2d : SYLayer {
	public GameObject objLose;

	public override void init(Dictionary<string, object> _dic) {
	}

	public override void init() { }
}
