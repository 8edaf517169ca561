
/// <summary>
/// Ids of the UI sounds (SoundManager.PlayUISound). Button is the id ScrollMapItem plays.
/// </summary>
public class eUISound
{
	public const int Button = 1;
}
