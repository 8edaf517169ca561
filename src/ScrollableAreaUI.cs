/*
 * Moves a content transform along one axis by drag, keeps it inside bounds and glides on after
 * release with a decaying speed. OnDrag shifts the position by the scaled delta and keeps half of
 * it as lastDelta. Releasing the press sets updateMove, and Update then applies and shrinks
 * lastDelta each frame. Every move goes through ScrollPosLock, which clamps the position and stops
 * the glide at either end, and then through SetScrollMove, which raises OnScroll and updates the
 * optional slider. init must run first, since it caches the transform. ScrollableAreaUIInfo
 * supplies startPos, contentContainer and itemStride.
 */
using UnityEngine;

public class ScrollableAreaUI : ScrollUIItem
{
	public eScrolUIDragDir dragDir	= eScrolUIDragDir.Vertical;
	
	public float scrollHeight 			= 0;
	public float scrollWidth  			= 0;
	public float visibleAreaLength 		= 0;
	public float contentContainer 		= 0;
	public Vector3 startPos   			= Vector3.zero;
	
	public UISlider scrollBar;
	
	[HideInInspector]
	public bool scrollEnable 			= true;
	
	private bool 	updateMove 			= false;
	private float 	lastDelta  			= 0.0f;
	
	/// <summary>
	/// Used as a decay rate per second in ScrollMoveUpdate, not as a length of time.
	/// </summary>
	public float duration 				= 2.0f;
	private float itemStride			= 0;
	
	private Transform tran;
	
	public event System.Action<ScrollableAreaUI> OnScroll;
	
	public bool setUpdateMove
	{
		set{ updateMove = value;}
	}
	
	public float setItemStride
	{
		set{ itemStride = value;}
	}
	
	public void init()
	{
		tran = transform;
		
		if(dragDir == eScrolUIDragDir.Horizontal)
		{
			visibleAreaLength = scrollWidth;
			
		}
		else
		{
			visibleAreaLength = scrollHeight;
		}
		
	}
	

	public void Update ()
	{
		if(updateMove)
		{
			ScrollMoveUpdate();
		}
		else
		{
			// During a drag updateMove is false, so lastDelta is zeroed every frame and only the
			// last frame's drag survives to the release. A pause before lifting the finger gives
			// no glide.
			lastDelta = 0.0f;
		}
		
	}
	
	private void ScrollMoveUpdate()
	{
		Vector3 moveVec = tran.localPosition;
		
		if(dragDir == eScrolUIDragDir.Horizontal)
		{
			moveVec.x += lastDelta;
			moveVec.x = Mathf.Round(moveVec.x);
		}
		else if(dragDir == eScrolUIDragDir.Vertical)
		{
			moveVec.y += lastDelta;
			moveVec.y = Mathf.Round(moveVec.y);
		}
		
		// Multiplies lastDelta by (1 - duration*dt). With duration 2 and dt 0.016, each frame
		// keeps about 96.8% of the speed.
		lastDelta = lastDelta - lastDelta * duration * Time.deltaTime; 
		
		if(Mathf.Abs(lastDelta) < 0.1f)
			updateMove = false;
		
		moveVec = ScrollPosLock(moveVec);
		
		SetScrollMove(moveVec);
	}
	
	private void SetScrollMove(Vector3 _pos)
	{
		tran.localPosition = _pos;
		
		if(OnScroll != null)
		{
			OnScroll(this);
		}
		
		ScrollPosUpdate();
	}
	
	private void ScrollPosUpdate()
	{
		if(scrollBar == null) return;
	
		float 	curPos; 
		float 	scrollPos;
		
		if(dragDir == eScrolUIDragDir.Horizontal)
		{
			curPos    = tran.localPosition.x + startPos.x;
			scrollPos = curPos / contentContainer;
			
			scrollBar.value = scrollPos;
		}
		else
		{
			curPos    = tran.localPosition.y - startPos.y;
			// Maps the offset from the start to the 0..1 slider range. For example, startPos.y
			// 200, contentContainer 1000 and y 500 give 300 / 600 = 0.5.
			scrollPos = curPos / ( contentContainer - startPos.y*2);
			
			
			scrollBar.value = scrollPos;
		}
		
	}
	
	/// <summary>
	/// Returns true when input must be ignored: scrolling is turned off, or the content is shorter
	/// than the visible area.
	/// </summary>
	public bool OnClikToLock()
	{
		if(scrollEnable == false) return true;
		
		if(contentContainer < visibleAreaLength)
			return true;
		
		return false;
	}
	
	public override void OnPress(bool _isDown)
	{
		if(OnClikToLock()) return;
		
		// Pressing stops any glide, and releasing starts one from the last drag delta.
		updateMove = !_isDown;
	}

	public override void OnDrag(Vector2 _delta)
	{
		if(OnClikToLock()) return;
		
		Vector3 moveVec = tran.localPosition;
		Vector3 pDelta = (Vector3)_delta * SYDefine.resolution_height;
		
		switch(dragDir)
		{
			case eScrolUIDragDir.Horizontal :
				moveVec.x += pDelta.x;
				lastDelta = pDelta.x * 0.5f;
				break;
			case eScrolUIDragDir.Vertical   :
				moveVec.y += pDelta.y;
				lastDelta = pDelta.y * 0.5f;
				break;
		}
		
		moveVec = ScrollPosLock(moveVec);
		
		SetScrollMove(moveVec);
	}

	/// <summary>
	/// Clamps one axis between startPos and the content end, and stops the glide when either bound
	/// is hit. On the vertical axis, half a stride is taken off the end. With contentContainer
	/// 1000, itemStride 100 and startPos.y 250, the limit is 950, so y 800 (800+250 &gt; 950)
	/// becomes 700.
	/// </summary>
	Vector3 ScrollPosLock(Vector3 _localPosition)
	{
		Vector3 maxPos = _localPosition;
	
		switch(dragDir)
		{
			case eScrolUIDragDir.Horizontal :
				if(contentContainer < (maxPos.x + startPos.x))
				{
					maxPos.x = contentContainer - startPos.x;
					updateMove = false;
				}
				else if(maxPos.x - startPos.x <= 0.0f )
				{
					maxPos.x = startPos.x;
					updateMove = false;
				}
				break;
			case eScrolUIDragDir.Vertical   :
				float contain = contentContainer - itemStride*0.5f;
				
				if(contain < (maxPos.y + startPos.y))
				{
					maxPos.y = contain - startPos.y;
					updateMove = false;
				}
				else if(maxPos.y - startPos.y <= 0.0f )
				{
					maxPos.y = startPos.y;
					updateMove = false;
				}
				break;

		}
		
		return maxPos;
	}

}
