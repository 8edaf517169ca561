using UnityEngine;
using System.Collections;

/// <summary>
/// Hint of the tutorial's skill step: the object moves from its start position to target again and
/// again, showing the drag from the skill button onto a monster.
/// </summary>
public class TutorialDragDrop : MonoBehaviour
{
	public Vector3 target;
	public float duration = 1f;

	private Vector3 m_Start;
	private bool m_Started = false;

	public void StartAction()
	{
		if (!m_Started)
		{
			m_Started = true;
			m_Start = transform.localPosition;
		}

		StopAllCoroutines();
		StartCoroutine(C_Action());
	}

	private IEnumerator C_Action()
	{
		while (true)
		{
			float startTime = Time.time;
			while (Time.time - startTime < duration)
			{
				transform.localPosition = Vector3.Lerp(m_Start, target, (Time.time - startTime) / duration);
				yield return null;
			}
			transform.localPosition = m_Start;
		}
	}
}
