
/// <summary>
/// Ids of the effect sounds (SoundManager effect list).
/// </summary>
public class SoundEffectPlayInfo
{
	public class Effect_sound
	{
		// The looped exp-bar sound, as ItemBattleCharacterInfo plays it.
		public const int CHARLIST_EXP = 49;
	}
}
