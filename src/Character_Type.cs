/*
 * Character kinds numbered from zero: User 0, Monster 1, Boss 2, NPC 3.
 */
using UnityEngine;

public enum Character_Type
{
	User = 0,
	Monster,
	Boss,
	NPC
}
