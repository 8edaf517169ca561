using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Text list shown in one label: each Add appends a paragraph on a new line, Clear empties it.
/// </summary>
public class UtilTextList : MonoBehaviour
{
	public UILabel textLabel;
	public UIProgressBar scrollBar;

	private List<string> m_Paragraphs = new List<string>();

	public void Clear()
	{
		m_Paragraphs.Clear();
		UpdateLabel();
	}

	public void Add(string text)
	{
		m_Paragraphs.Add(text);
		UpdateLabel();
	}

	private void UpdateLabel()
	{
		textLabel.text = string.Join("\n", m_Paragraphs.ToArray());
	}
}
