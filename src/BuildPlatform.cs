/// <summary>
/// Five build platforms numbered implicitly, from WebPlayer at 0 to WP8 at 4.
/// </summary>
public enum BuildPlatform
{
	WebPlayer,
	Standalones,
	IOS,
	Android,
	WP8,
}
