
/// <summary>
/// Ids of the jingles (SoundManager.PlayJingleSound), by the numbers the enchant effects play.
/// </summary>
public class BaseSoundController
{
	public class SoundType
	{
		public enum Sound
		{
			PlateOpJound = 0,
			EquipEnchantResult = 1,
			EquipUpSlot = 4,
			EquipEnchantGetItemClose = 6,
			Box = 10,
		}
	}
}
