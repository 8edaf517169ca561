/*
 * Plain data that pairs a character type with an integer position.
 */
using UnityEngine;

public class SYTurnObject
{
	public Character_Type Type;
	public int PosX;
	public int PosY;
	
	public SYTurnObject(Character_Type type, int x, int y)
	{
		Type = type;
		PosX = x;
		PosY = y;
	}
}
