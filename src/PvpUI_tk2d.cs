/*
 * Holds the slot transforms that PvpUI assigns to its opponent slots by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class PvpUI_tk2d : SYLayer
{
	public List<Transform> tranList = new List<Transform>();
}
