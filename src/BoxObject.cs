using UnityEngine;

/// <summary>
/// Highlight box under a battle grid cell: blue, red or hidden.
/// </summary>
public class BoxObject : MonoBehaviour
{
	public GameObject objBlue;
	public GameObject objRed;

	public void showBlue()
	{
		gameObject.SetActive(true);
		objBlue.SetActive(true);
		objRed.SetActive(false);
	}

	public void showRed()
	{
		gameObject.SetActive(true);
		objBlue.SetActive(false);
		objRed.SetActive(true);
	}

	public void hide()
	{
		objBlue.SetActive(false);
		objRed.SetActive(false);
		gameObject.SetActive(false);
	}
}
