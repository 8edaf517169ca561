// Stand-in for 2D Toolkit's tk2dCamera: the first one made is the instance; gives its Camera and keeps its zoom.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	static tk2dCamera inst;

	float mZoomFactor = 1f;

	public static tk2dCamera Instance
	{
		get { return inst; }
	}

	public Camera ScreenCamera
	{
		get { return GetComponent<Camera>(); }
	}

	public float ZoomFactor
	{
		get { return mZoomFactor; }
		set { mZoomFactor = value; }
	}

	void Awake()
	{
		if (inst == null)
			inst = this;
	}
}
