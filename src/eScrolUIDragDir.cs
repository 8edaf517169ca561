/// <summary>
/// Drag axis for scroll UI: Horizontal 0, Vertical 1.
/// </summary>
public enum eScrolUIDragDir
{
	Horizontal = 0,
	Vertical,
}
