///<summary>
/// Editor Data Information
/// 스킬 데이터 파일의 Passive Kind 개체와 일치해야 합니다.
///</summary>
public enum eSYPassiveSkill_Kind
{
	/// <summary>
	/// NONE is zero, so an unset kind reads as NONE.
	/// </summary>
	NONE,
	ATTACK,
	DAMAGE,
	EQUIP,
}
