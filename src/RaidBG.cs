/*
 * An empty SYLayer subclass that adds no fields or behavior.
 */
using UnityEngine;

public class RaidBG : SYLayer
{
	
}
