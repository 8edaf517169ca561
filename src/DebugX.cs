
/// <summary>
/// Older log helper; writes through the project's Debug, so it is stripped without ENABLE_LOG.
/// </summary>
public class DebugX
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}
}
