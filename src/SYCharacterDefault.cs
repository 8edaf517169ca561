using UnityEngine;
/// <summary>
/// SYArenaCharacter 에서 세팅할 기본 값 정의.
/// </summary>
public class SYCharacterDefault
{
	/// <summary>
	/// SP starts at 100 out of a maximum of 300.
	/// </summary>
	public const int StartMaxSP 						= 300;
	public const int StartSP 							= 100;

	public const int AttackGetSP_Normal				= 10;
	public const int AttackGetSP_STAFF				= 20;

	public const int DamageGetSP						= 10;

	/// <summary>
	/// MP starts empty, with a cap of 20.
	/// </summary>
	public const int StartMP							= 0;
	public const int StartMaxMP						= 20;
}
