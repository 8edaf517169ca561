
/// <summary>
/// Ids of the effect clips (SoundManager.PlayEffectSound).
/// </summary>
public class SYAudioManager
{
	public enum EffectClip
	{
		gacha_card = 2,
	}
}
