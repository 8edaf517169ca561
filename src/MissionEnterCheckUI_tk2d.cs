/*
 * Holds the slot transforms that MissionEnterCheckUI parents character models under.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionEnterCheckUI_tk2d : SYLayer
{
	public List<Transform> tranList = new List<Transform>();
}
