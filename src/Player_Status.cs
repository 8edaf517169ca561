/*
 * Player states numbered from None 0; Count stays last, so its value 14 equals the members before
 * it.
 */
using UnityEngine;

public enum Player_Status
{
	None = 0,
	Ready,
	Attack,
	Skill,
	Skill_Popup,
	Item_Ally_Target,
	Use,
	Move,
	Player_Move,
	Next_Move,
	Enemy_Move,
	Mission_Clear,
	Mission_Failed,
	NextTurn_Delay,
	Count
}
