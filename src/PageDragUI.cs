/*
 * Scrolls this transform, which holds the item children, along one axis inside a view of
 * scrollBoundWidth by scrollBoundHeight centered on the parent's origin. AddDragItem lays items
 * end to end and grows the scrollAdd size and offset that every clamp uses. Items forward drags
 * and presses here; OnDrag moves and clamps the content, and a release sets updateMove so Update
 * either glides with fading momentum when step is 0 or slides to a page. Edge flags make each end
 * message reach eventRecvTarget once per change, and scrollBar mirrors the position.
 */
using UnityEngine;

public class PageDragUI : PageDragUIItem
{
	public enum eScrolUIDragDir
	{
		Horizontal = 0,
		Vertical,
	}

	public float scrollBoundWidth = 640.0f;			// 한 화면의 사이즈.
	public float scrollBoundHeight = 960.0f;		// 한 화면의 사이즈.
	public float scrollWidth;						// 전체 스크롤 가로
	public float scrollHeight; 					// 전체 스크롤 세로
	public float scrollStartPosX;					// 처음 시작 위치 X
	public float scrollStartPosY;					// 처음 시작 위치 Y

	/// <summary>
	/// Running content height, width and center offset, reset from the public values by Start or
	/// Clear and grown by each AddDragItem.
	/// </summary>
	private float scrollAddHeight;
	private float scrollAddWidth;
	private float scrollAddPosX;
	private float scrollAddPosY;
	private float lastDragTime;			// 드래그 한시간
	/// <summary>
	/// Half of the latest drag delta; the release glide uses it as per-frame speed and OnPress uses
	/// it to bias the page choice.
	/// </summary>
	private float lastDelta;				// 마지막 드래그 정보
	private bool updateMove;

	public eScrolUIDragDir dragDir = eScrolUIDragDir.Vertical;	//방향
	public float stopWaitTime = 0.1f;		// 업데이트 무빙을 종료 할 때 기다리는 시간.
	public float duration = 2.0f;

	private bool scrollEnable = true;
	/// <summary>
	/// Clear sets this false so a Start running after it does not reset the totals that Clear and
	/// AddDragItem built.
	/// </summary>
	private bool isStartClear = true;

	/// <summary>
	/// 0 gives free momentum scrolling; above 1 the content is split into that many equal pages to
	/// snap to.
	/// </summary>
	public int step;						// 정렬 할 위치
	private int stepTargetIndex;			// 몇번째에서 멈추었는지.
	private float stepTargetPosX;			// 가로 스텝시 클릭 정보.
	private float stepTargetPosY;			// 세로 스텝시 클릭 정보.
	private float stepMoveSpeed;			// 이동스피드
	private Transform trans;				// 부모의 크기 정보
	public UIProgressBar scrollBar;			// 스크롤 바
	public GameObject eventRecvTarget;		// 드래그 이벤트를 받을 타겟. 컨트롤하는 녀석.

	/// <summary>
	/// These flags remember which end messages were last sent, so each goes out once per change of
	/// state.
	/// </summary>
	protected bool isLeftTopEnd;			// 왼쪽이나 위의 길이가 모자라서 스크립 할 필요가 없다.
	protected bool isRightBottomEnd;		// 오른쪽이나 아래의 길이가 모자라서 스크립 할 필요가 없다.

	private void Start()	// NGUI를 카메라로 쌌을 때는 한프레임에 모든게 다 들어오지 않는 경우가 있다...
	{
		if (isStartClear)
		{
			scrollAddHeight = scrollHeight;
			scrollAddWidth = scrollWidth;
			scrollAddPosX = scrollStartPosX;
			scrollAddPosY = scrollStartPosY;
			
			if (trans == null)
			{
				trans = transform;
			}
		}
	}

	public void ScrollEnable(bool _flag)
	{
		scrollEnable = _flag;
	}

	#region 업데이트...

	private void Update()
	{
		if(updateMove==true)
		{
			if (step == 0)
			{
				StepZeroUpdate();
			}
			else
			{
				StepUpdate();
			}
			ScrollPosUpdate();
		}
		else if (lastDelta != 0 && lastDragTime+stopWaitTime < Time.time)	// stopWaitTime이 지난후면 마지막 드래그 정보를 0으로 셋팅해서 움직이지 않게 한다.
		{
			lastDelta = 0;
		}
	}

	private void StepZeroUpdate()
	{
		Vector3 localPosition = trans.localPosition;
		if (dragDir == eScrolUIDragDir.Horizontal)
		{
			localPosition.x += lastDelta;
			localPosition.x = Mathf.Round(localPosition.x);
			// The content's right edge is x + W/2 + P; if it falls inside the view's edge B/2, x
			// is pinned to B/2 - W/2 - P. Example: B 640, W 1280, P 0 keeps x at least -320, and
			// the next check keeps it at most 320.
			if (localPosition.x + scrollAddWidth * 0.5f + scrollAddPosX < scrollBoundWidth * 0.5f)
			{
				localPosition.x = scrollBoundWidth * 0.5f - scrollAddWidth * 0.5f - scrollAddPosX;
				OnDragEndRightBottom();
				updateMove = false;
			}
			// For content narrower than the view both checks fire and this one runs last, so it
			// rests at the left end: W 320, B 640 ends at x -160.
			if (localPosition.x - scrollAddWidth * 0.5f + scrollAddPosX > scrollBoundWidth * -0.5f)
			{
				localPosition.x = scrollBoundWidth * -0.5f + scrollAddWidth * 0.5f - scrollAddPosX;
				OnDragEndLeftTop();
				updateMove = false;
			}
		}
		else if (dragDir == eScrolUIDragDir.Vertical)
		{
			localPosition.y += lastDelta;
			localPosition.y = Mathf.Round(localPosition.y);
			if (localPosition.y - scrollAddHeight * 0.5f + scrollAddPosY > scrollBoundHeight * -0.5f)
			{
				localPosition.y = scrollBoundHeight * -0.5f + scrollAddHeight * 0.5f - scrollAddPosY;
				OnDragEndRightBottom();
				updateMove = false;
			}
			// When content is shorter than the view this check runs last, so the content rests at
			// the top end.
			if (localPosition.y + scrollAddHeight * 0.5f + scrollAddPosY < scrollBoundHeight * 0.5f)
			{
				localPosition.y = scrollBoundHeight * 0.5f - scrollAddHeight * 0.5f - scrollAddPosY;
				OnDragEndLeftTop();
				updateMove = false;
			}
		}
		
		// Each frame keeps 1 - duration * deltaTime of the speed; duration 2 at 60 frames per
		// second keeps about 0.967.
		lastDelta = ( lastDelta - (lastDelta * duration * Time.deltaTime) );	// duration 값이 올라갈 수록 빠르게 멈춘다.

		if (Mathf.Abs(lastDelta) < 0.1f)
		{
			updateMove = false;
		}
		
		trans.localPosition = localPosition;
	}

	private void StepUpdate()
	{
		Vector3 localPosition = trans.localPosition;
		if (dragDir == eScrolUIDragDir.Horizontal)
		{
			Vector3 delta = new Vector3(stepTargetPosX - localPosition.x, 0.0f, 0.0f);
			float beforeDis = delta.magnitude;
			delta.Normalize();
			// Moves stepMoveSpeed units per second toward the target.
			delta = delta * stepMoveSpeed * Time.deltaTime;
			float afterDis = delta.magnitude;
			// When this frame's move would reach or pass the target, the position lands on it
			// exactly, motion stops and the page index is reported.
			if (afterDis < beforeDis)
			{
				localPosition += delta;
			}
			else
			{
				updateMove = false;
				localPosition.x = stepTargetPosX;
				OnStepStop();
			}
			
			// Here the ends only trigger messages; StepUpdate does not clamp the position.
			if(localPosition.x + scrollAddWidth*0.5f + scrollAddPosX <= scrollBoundWidth*0.5f)
			{
				OnDragEndRightBottom();
			}
			
			if(localPosition.x - scrollAddWidth*0.5f + scrollAddPosX >= scrollBoundWidth*-0.5f)
			{
				OnDragEndLeftTop();
			}
		}
		else if (dragDir == eScrolUIDragDir.Vertical)
		{
			Vector3 delta = new Vector3(0.0f, stepTargetPosY - localPosition.y, 0.0f);
			float beforeDis = delta.magnitude;
			delta.Normalize();
			delta = delta * stepMoveSpeed * Time.deltaTime;
			float afterDis = delta.magnitude;
			if (afterDis < beforeDis)
			{
				localPosition += delta;
			}
			else
			{
				updateMove = false;
				localPosition.y = stepTargetPosY;
				OnStepStop();
			}
			
			if(localPosition.y - scrollAddHeight*0.5f + scrollAddPosY >= scrollBoundHeight*-0.5f)
			{
				OnDragEndRightBottom();
			}
			
			if(localPosition.y + scrollAddHeight*0.5f + scrollAddPosY <= scrollBoundHeight*0.5f)
			{
				OnDragEndLeftTop();
			}
		}
		
		trans.localPosition = localPosition;
	}
	
	#endregion 업데이트...
	
	#region 드래그 할 아이템 넣어서 작동...

	//...스크롤 아이템 초기화...
	public void Clear()
	{
		isStartClear = false;
		scrollAddHeight = scrollHeight;
		scrollAddWidth = scrollWidth;
		scrollAddPosX = scrollStartPosX;
		scrollAddPosY = scrollStartPosY;

		if (trans == null)
		{
			trans = transform;
		}

		// DestroyImmediate detaches the child at once, so childCount drops each pass and index 0
		// is always the next one left.
		while (trans.childCount > 0)
		{
			Transform child = trans.GetChild(0);
			DestroyImmediate(child.gameObject);
		}

		if(scrollBar != null)
		{
			scrollBar.gameObject.SetActive(false);
		}
	}

	public override void OnDrag(Vector2 _delta)
	{
		if (scrollEnable == false)
		{
			return;
		}

		if (dragDir == eScrolUIDragDir.Horizontal)
		{
			if(_delta.x == 0)
			{
				return;
			}

			Vector3 localPosition = trans.localPosition;
			localPosition.x += _delta.x;
			// 맨 오른쪽 끝에 도달하면 다음 값을 셋팅한다.
			if(localPosition.x + scrollAddWidth*0.5f + scrollAddPosX < scrollBoundWidth*0.5f)
			{
				localPosition.x = scrollBoundWidth*0.5f - scrollAddWidth*0.5f - scrollAddPosX;
				OnDragEndRightBottom();
			}
			else
			{
				// Content that fits inside the view can never scroll, so it stays flagged as being
				// at this end.
				if(scrollAddWidth > scrollBoundWidth)
				{
					OnDragRightBottom();

				}
				else
				{
					OnDragEndRightBottom();
				}
			}
			
			// 맨 왼쪽 끝에 도달하면 다음 값을 셋팅한다.
			if(localPosition.x - scrollAddWidth*0.5f + scrollAddPosX > scrollBoundWidth*-0.5f)
			{
				localPosition.x = scrollBoundWidth*-0.5f + scrollAddWidth*0.5f - scrollAddPosX;
				OnDragEndLeftTop();
			}
			else
			{
				if(scrollAddWidth > scrollBoundWidth)
				{
					OnDragLeftTop();
				}
				else
				{
					OnDragEndLeftTop();
				}
			}

			trans.localPosition = localPosition;
			lastDragTime = Time.time;
			// Half the drag is kept as momentum for the release glide, and the time feeds Update's
			// stopWaitTime check.
			lastDelta = _delta.x*0.5f;
		}
		else if (dragDir == eScrolUIDragDir.Vertical)
		{
			if (_delta.y == 0)
			{
				return;
			}

			Vector3 localPosition = trans.localPosition;
			localPosition.y += _delta.y;
			
			// 맨 오른쪽 끝에 도달하면 다음 값을 셋팅한다.
			if(localPosition.y - scrollAddHeight*0.5f + scrollAddPosY > scrollBoundHeight*-0.5f)
			{
				localPosition.y = scrollBoundHeight*-0.5f + scrollAddHeight*0.5f - scrollAddPosY;
				OnDragEndRightBottom();
			}
			else
			{
				if(scrollAddHeight > scrollBoundHeight)
				{
					OnDragRightBottom();
				}
				else
				{
					OnDragEndRightBottom();
				}
			}

			// 맨 왼쪽 끝에 도달하면 다음 값을 셋팅한다.
			if(localPosition.y + scrollAddHeight*0.5f + scrollAddPosY < scrollBoundHeight*0.5f)
			{
				localPosition.y = scrollBoundHeight*0.5f - scrollAddHeight*0.5f - scrollAddPosY;
				OnDragEndLeftTop();
			}
			else
			{
				if(scrollAddHeight > scrollBoundHeight)
				{
					OnDragLeftTop();
				}
				else
				{
					OnDragEndLeftTop();
				}
			}
			trans.localPosition = localPosition;
			lastDragTime = Time.time;
			lastDelta = _delta.y*0.5f;
		}

		ScrollPosUpdate();
	}

	public override void OnPress(bool _isDown)
	{
		// A press stops any glide or snap; a release starts the one Update runs.
		updateMove = (_isDown == false);

		if (step > 1)
		{
			Vector3 localPosition = trans.localPosition;
			if (dragDir == eScrolUIDragDir.Horizontal)
			{
				float unitWidth = scrollAddWidth / step;
				// uiLocalPosX is the content's right edge relative to the view center, and page i,
				// counted from the right, holds it when it is below unitWidth * (i + 1). Example:
				// W 1280, step 2, P 0, x -100, lastDelta 0 gives 540, so i 0, index 1, a move of
				// 320 - 540 = -220 to x -320 at 2200 units per second.
				float uiLocalPosX = scrollAddPosX + localPosition.x + (scrollAddWidth * 0.5f);
				// The lastDelta term shifts the choice toward the drag direction; the vertical
				// branch has no such bias.
				float nowLocalPosX = lastDelta * 3.0f; // 바로 정렬되지 않도록 살짝 움직여 준다.
				for (int i = 0; i < step; i++)
				{
					if (uiLocalPosX + nowLocalPosX < unitWidth * (i + 1))
					{
						stepTargetIndex = step - (i + 1);
						float delta = (unitWidth * (i + 1)) - (unitWidth * 0.5f) - uiLocalPosX;
						stepMoveSpeed = Mathf.Abs(delta) / 0.1f;	// 0.1초 만에 이동되게 하는 거임.
						stepTargetPosX = delta + localPosition.x;
						break;
					}
				}
			}
			else if (dragDir == eScrolUIDragDir.Vertical)
			{
				float unitHeight = scrollAddHeight / step;
				float uiLocalPosY = scrollAddPosY + localPosition.y + (scrollAddHeight * 0.5f);
				for (int i = 0; i < step; i++)
				{
					if (uiLocalPosY < unitHeight * (i + 1))
					{
						stepTargetIndex = step - (i + 1);
						float delta = (unitHeight * (i + 1)) - (unitHeight * 0.5f) - uiLocalPosY;
						stepMoveSpeed = Mathf.Abs(delta) / 0.1f;
						stepTargetPosY = delta + localPosition.y;
						break;
					}
				}
			}
		}
	}

	//..아이템 추가...
	public void AddDragItem(GameObject _obj)
	{
		PageDragUIItem targetItem = _obj.GetComponent<PageDragUIItem>();
		targetItem.parentScrollUI = this;

		// Position and scale are read before reparenting, and the scale is set again after it so
		// the item keeps its local size under this transform.
		Vector3 scolePos = _obj.transform.localPosition;
		Vector3 scoleScl = _obj.transform.localScale;
		_obj.transform.parent = transform;
		_obj.transform.localScale = scoleScl;

		BoxCollider boxCollider = _obj.GetComponent<BoxCollider>();
		if (dragDir == eScrolUIDragDir.Horizontal)
		{
			// A new item starts past the content so far: with width 0 and a collider 200 wide, x
			// moves by 100, then the totals become width 200 and offset 100.
			scolePos.x += scrollAddWidth + (boxCollider.size.x * 0.5f);
		}
		else if (dragDir == eScrolUIDragDir.Vertical)
		{
			scolePos.y -= scrollAddHeight + (boxCollider.size.y * 0.5f);
		}
		_obj.transform.localPosition = scolePos;
		
		scrollAddHeight += boxCollider.size.y;
		scrollAddWidth += boxCollider.size.x;
		scrollAddPosX += (boxCollider.size.x * 0.5f);
		scrollAddPosY -= (boxCollider.size.y * 0.5f);
		

		// A drag as large as the whole content pushes it against the left or top clamp, so the
		// view starts at the first item and the edge flags update.
		OnDrag(new Vector2(scrollAddWidth, -scrollAddHeight));
		
		if(scrollBar != null)
		{
			if (dragDir == eScrolUIDragDir.Horizontal)
			{
				// The view-to-content ratio decides visibility: 640 / 1280 gives 0.5 and shows the
				// bar, while content that fits clamps to 1 and hides it.
				float scrollValue = scrollBoundWidth / scrollAddWidth;
				scrollValue = Mathf.Clamp01(scrollValue);
				scrollBar.gameObject.SetActive(scrollValue < 1.0f);		//바의 사이즈값이 1보다 작을 때만 보인다.
				scrollValue = scrollValue == 0.0f ? 1.0f : scrollValue;
			}
			else
			{
				float scrollValue = scrollBoundHeight / scrollAddHeight;
				scrollValue = Mathf.Clamp01(scrollValue);
				scrollBar.gameObject.SetActive(scrollValue < 1.0f);		//바의 사이즈값이 1보다 작을 때만 보인다.
				scrollValue = scrollValue == 0.0f ? 1.0f : scrollValue;
			}
		}
	}

	public virtual void OnDragEndLeftTop()
	{
		// Sent only when the flag goes from false to true; OnDragLeftTop below sends only on the
		// way back.
		if (eventRecvTarget == null || isLeftTopEnd == true)
		{
			return;
		}

		isLeftTopEnd = true;
		eventRecvTarget.SendMessage("OnDragEndLeftTop", gameObject, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void OnDragEndRightBottom()
	{
		if (eventRecvTarget == null || isRightBottomEnd == true)
		{
			return;
		}

		isRightBottomEnd = true;
		eventRecvTarget.SendMessage("OnDragEndRightBottom", gameObject, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void OnDragLeftTop()
	{
		if (eventRecvTarget == null || isLeftTopEnd == false)
		{
			return;
		}

		isLeftTopEnd = false;
		eventRecvTarget.SendMessage("OnDragLeftTop", gameObject, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void OnDragRightBottom()
	{
		if (eventRecvTarget == null || isRightBottomEnd == false)
		{
			return;
		}

		isRightBottomEnd = false;
		eventRecvTarget.SendMessage("OnDragRightBottom", gameObject, SendMessageOptions.DontRequireReceiver);
	}
	
	private void OnStepStop()
	{
		// Reports the page index StepUpdate stopped on; nothing is sent in free scrolling.
		if (eventRecvTarget == null || step == 0)
		{
			return;
		}

		eventRecvTarget.SendMessage("OnStepStop", stepTargetIndex, SendMessageOptions.DontRequireReceiver);
	}

	private void ScrollPosUpdate()
	{
		if (scrollBar == null)
		{
			return;
		}

		if (dragDir == eScrolUIDragDir.Horizontal)
		{
			// Gives 0 at the start clamp W/2 - B/2 - P (left end in view) and 1 at the far one, as the
			// vertical case runs top to bottom. Example: bound 640, width 1280, offset 0: x 320 gives 0,
			// x -320 gives 1.
			float wide = (scrollAddWidth * 0.5f - scrollBoundWidth * 0.5f - scrollAddPosX) - trans.localPosition.x; 
			float resultWide = wide / (scrollAddWidth - scrollBoundWidth);
			
			scrollBar.value = resultWide;
		}
		else
		{
			// Gives 0 at the top clamp and 1 at the bottom one: B 960, H 1920, P 0 maps y -480 to
			// 0 and y 480 to 1.
			float wide = trans.localPosition.y  - (scrollBoundHeight * 0.5f - scrollAddHeight * 0.5f - scrollAddPosY); 
			float resultWide = wide / (scrollAddHeight - scrollBoundHeight);
			
			scrollBar.value = resultWide;
		}
	}
	
	private void OnLeftTopOnStepMove()
	{
		Vector2 delta = Vector2.zero;
		if (dragDir == eScrolUIDragDir.Horizontal)
		{
			// iniPos is how far x lies left of its left-end clamp; a positive remainder against
			// the average child width moves right by just that, else by a full width: width 200
			// with iniPos 450 moves 50, with 400 moves 200.
			float iniPos = scrollBoundWidth * -0.5f + (scrollAddWidth * 0.5f) - scrollAddPosX - trans.localPosition.x; 
			float widhPer = scrollAddWidth / trans.childCount;
			delta.x = iniPos % widhPer;
			delta.x = delta.x > 0 ? delta.x : widhPer;
		}
		else
		{
			float iniPos = scrollBoundHeight * -0.5f + (scrollAddHeight * 0.5f) - scrollAddPosY - trans.localPosition.y; 
			float heightPer = scrollAddHeight / trans.childCount;
			delta.y =  (iniPos % heightPer) - heightPer;
			delta.y = delta.y < 0 ? delta.y : -heightPer;
		}
		OnDrag(delta);
	}
	
	private void OnRightBottomOnStepMove()
	{
		Vector2 delta = Vector2.zero;
		if (dragDir == eScrolUIDragDir.Horizontal)
		{
			float iniPos = scrollBoundWidth * -0.5f + (scrollAddWidth * 0.5f) - scrollAddPosX - trans.localPosition.x;	// 포지션 위치는 그 가운데 점으로만 찍히니까 옆으로 길이에 반만큼 계산한다.
			float widhPer = scrollAddWidth / trans.childCount;
			// Moves left to the next boundary: width 200 with iniPos 450 gives 50 - 200 = -150,
			// and with 400 a full -200.
			delta.x = (iniPos % widhPer) - widhPer;
			delta.x = delta.x < 0 ? delta.x : -widhPer;
		}
		else
		{
			float iniPos = scrollBoundHeight * -0.5f + (scrollAddHeight * 0.5f) - scrollAddPosY - trans.localPosition.y;	// 포지션 위치는 그 가운데 점으로만 찍히니까 옆으로 길이에 반만큼 계산한다.
			float heightPer = scrollAddHeight / trans.childCount;
			delta.y = iniPos % heightPer;
			delta.y = delta.y > 0 ? delta.y : heightPer;
		}
		OnDrag(delta);
	}

	private void OnSrollLeftClick()
	{
		OnLeftTopOnStepMove();
	}

	private void OnSrollRightClick()
	{
		OnRightBottomOnStepMove();
	}
	
	#endregion 드래그 할 아이템 넣어서 작동...
}
