using UnityEngine;

/// <summary>
/// Copies text to the system clipboard.
/// </summary>
public class ClipboardHelper
{
	public static void ExportString(string text)
	{
		GUIUtility.systemCopyBuffer = text;
	}
}
