/*
 * Holds the page root that SYLayer_Chara scrolls alongside its own.
 */
using UnityEngine;

public class SYLayer_Chara_tk2d : SYLayer 
{
	public Transform tranPage;
}
