/*
 * Holds the tk2d anchor transforms that BattleResultUI parents result models to, by slot index.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleResultUI_tk2d : SYLayer {

    public List<Transform> tranList = new List<Transform>();
}
