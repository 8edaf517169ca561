// Stand-in for NGUI's UICamera: gives the UI camera and casts the player's pointer position into the scene.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static List<UICamera> list = new List<UICamera>();

	// The layers whose colliders take NGUI's events.
	public int eventReceiverMask = -1;

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	// The camera of the first enabled UICamera still alive.
	public static Camera currentCamera
	{
		get
		{
			foreach (UICamera cam in list)
				if (cam != null)
					return cam.GetComponent<Camera>();
			return null;
		}
	}

	public static bool Raycast(Vector3 inPos, out RaycastHit hit)
	{
		hit = new RaycastHit();
		Camera cam = currentCamera;
		if (cam == null)
			return false;
		return Physics.Raycast(cam.ScreenPointToRay(inPos), out hit, Mathf.Infinity, cam.GetComponent<UICamera>().eventReceiverMask);
	}

	// An object is highlighted while the pointer is over its collider.
	public static bool IsHighlighted(GameObject go)
	{
		RaycastHit hit;
		return go != null && Raycast(Input.mousePosition, out hit) && hit.collider.gameObject == go;
	}
}
