/*
 * Scrolls a list of child items continuously with drag, coasting after release and, optionally,
 * snapping to evenly sized cells. AddDragItem lays out each child by its BoxCollider and grows the
 * running content size and offset. OnDrag moves and clamps the content and records the last delta.
 * OnPress starts a coast or a snap on release, and Update drives StepZeroUpdate or StepUpdate each
 * frame until they stop. Reaching or leaving an end, and finishing a snap, are reported to
 * eventRecvTarget through SendMessage, and ScrollPosUpdate keeps the optional scroll bar in step
 * with the position.
 */
using UnityEngine;
using System;
using GameCommon;

public class ScrollUI : ScrollUIItem
{
	public float scrollWidth;					// Scroll 폭
	public float scrollHeight;					// Scroll 높이

	public float scrollStartPosX;				//최초 시작 위치 X
	public float scrollStartPosY;				//최초 시작 위치 Y

    private float scrollAddHeight;				//Scroll 높이
    private float scrollAddWidth;				//Scroll 폭

    private float scrollAddPosX;
    private float scrollAddPosY;				//최초 위치 + 드래그 떨어진 위치

	/// <summary>
	/// Time of the last OnDrag; Update zeroes lastDelta once stopWaitTime has passed since then, so
	/// holding still before release gives no coast.
	/// </summary>
	private float lastDragTime;					// 마지막 드래그(포거스기준) 시간	
	/// <summary>
	/// Half of the last drag delta on the scroll axis, used as the per-frame coast distance.
	/// </summary>
	private float lastDelta;					// 마지막 드래그(포거스기준)
	/// <summary>
	/// True from release until the coast or snap ends; a new press clears it.
	/// </summary>
	private bool updateMove;					// 진행중인 드래그
	
	public eScrolUIDragDir dragDir = eScrolUIDragDir.Vertical;	// 드래그 방향
	
	/// <summary>
	/// A step of 0 coasts freely; a step above 1 snaps to one of step equal cells of the content.
	/// </summary>
	public int step;							// 스캔간격 (1: 1칸씩 이동)
    /// <summary>
    /// Cell index sent with OnStepStop, counted as step - (i + 1) from the loop in OnPress.
    /// </summary>
    private int stepTargetIndex;				// (stepTargetPosX/Y) 해당 index 위치로 가게 해준다
	private float stepTargetPosX;            	// 스캡 위치 X
	private float stepTargetPosY;				// 스캡 위치 Y
	private float stepMoveSpeed;				// 스캡 이동속도	

    public float scrollBoundWidth = 640;        // 드래그 영역
    public float scrollBoundHeight = 960;       // 드래그 영역
	public float stopWaitTime = 0.1f;			// 마지막 드래그 후 진행하는 딜레이 시간
	public float duration = 2.0f;				// 최초 속도

	private Transform trans;
	
	/// <summary>
	/// When false, OnDrag ignores all input, including the realigning call from AddDragItem.
	/// </summary>
	private bool scrollEnable = true;
    /// <summary>
    /// Clear sets this to false so that a later Start does not reset totals that Clear and
    /// AddDragItem have already built.
    /// </summary>
    private bool isStartClear = true;

	public UIProgressBar scrollBar;				// Scroll 위치를 보여줄 프로그레스바 (ScrollUI 가 Place Object 형식일때에만 작동하여 수작업으로 텍스쳐 작동)
	
	public GameObject eventRecvTarget;			//이벤트 메세지를 받을 대상 (pop_Infomation)
	protected bool isLeftTopEnd;				//끝 위치가 상당에 있는지
	protected bool isRightBottomEnd;            //끝 위치가 하당에 있는지

    public enum eScrolUIDragDir
    {
        Horizontal,
        Vertical
    }

	//초기화
    void Start()
	{
        if (isStartClear)
        {
            scrollAddHeight = scrollHeight;
            scrollAddWidth = scrollWidth;
            scrollAddPosX = scrollStartPosX;
            scrollAddPosY = scrollStartPosY;
            if (trans == null)
            {
                trans = this.transform;
            }
        }
	}

	public void ScrollEnable(bool _flag)
	{
		scrollEnable = _flag;
	}

	// 매프레임
	void Update()
	{
		if (updateMove)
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
		else if (lastDelta != 0.0f)						// 마지막 터치에서 멈추기
		{			
			// When not coasting, the recorded delta lapses stopWaitTime after the last drag.
			if (lastDragTime + stopWaitTime < Time.time)
				lastDelta = 0.0f;
		}		
    }

	//드래그 후 계속 드래그 진행
	void StepZeroUpdate()
	{
		Vector3 pos = trans.localPosition;

		if (dragDir == eScrolUIDragDir.Horizontal)
		{
			// Applies the decaying delta and rounds the result to a whole unit.
			pos.x += lastDelta;
			pos.x = Mathf.Round(pos.x);
			// With zero start values, this tests the content's right edge against the panel's
			// right side and then its left edge against the left side; when the content is shorter
			// than the panel the second clamp wins, so the content ends up aligned left.
			if (pos.x + scrollAddWidth * 0.5f + scrollAddPosX < scrollBoundWidth * 0.5f)
			{
				pos.x = scrollBoundWidth * 0.5f - scrollAddWidth * 0.5f - scrollAddPosX;
                OnDragEndRightBottom();
				updateMove = false;
			}

			if (pos.x - scrollAddWidth * 0.5f + scrollAddPosX > scrollBoundWidth * -0.5f)
			{
				pos.x = scrollBoundWidth * -0.5f + scrollAddWidth * 0.5f - scrollAddPosX;
                OnDragEndLeftTop();
                updateMove = false;
			}
        }
		else if (dragDir == eScrolUIDragDir.Vertical)
		{
			pos.y += lastDelta;
			pos.y = Mathf.Round(pos.y);
			
			// Vertical content grows downward, so this tests the bottom edge first and the top
			// edge second; short content ends up aligned to the top.
			if (pos.y - scrollAddHeight * 0.5f + scrollAddPosY > scrollBoundHeight * -0.5f)
			{				
				pos.y = scrollBoundHeight * -0.5f + scrollAddHeight * 0.5f - scrollAddPosY;
                OnDragEndRightBottom();
				updateMove = false;
			}
			
			if (pos.y + scrollAddHeight * 0.5f + scrollAddPosY < scrollBoundHeight * 0.5f)
			{				
				pos.y = scrollBoundHeight * 0.5f - scrollAddHeight * 0.5f - scrollAddPosY;
                OnDragEndLeftTop();
                updateMove = false;
			}			
		}	
		
		// Decays by duration per second; for example, 20 with duration 2 at 60 fps becomes about
		// 19.33 on the next frame, and coasting stops once it falls below 0.1.
		lastDelta = lastDelta - lastDelta * duration * Time.deltaTime;	// 컨트롤을 놓으면 서서히 줄어들기 위해 	
		if (Mathf.Abs(lastDelta) < 0.1f)
			updateMove = false;		
		
		trans.localPosition = pos;		
	}

    //드래그 후 계속 드래그 진행
    void StepUpdate()
	{
		Vector3 pos = trans.localPosition;
		if (dragDir == eScrolUIDragDir.Horizontal)
		{
			// Steps toward the snap target at stepMoveSpeed; when this frame's step would reach or
			// pass the target, it lands exactly on it and sends OnStepStop.
			Vector3 dir = new Vector3(stepTargetPosX - pos.x, 0, 0);
			float dis = dir.magnitude;
			dir.Normalize();
			dir = dir * stepMoveSpeed * Time.deltaTime;
			float dis2 = dir.magnitude;
			if (dis2 < dis)
			{
				pos = pos + dir;
			}
			else
			{
				updateMove = false;
				pos.x = stepTargetPosX;
                OnStepStop();
			}
			// Uses <= and >=, so resting exactly on a boundary also counts as an end; unlike
			// OnDrag, no leave events are sent here.
			if (pos.x + scrollAddWidth * 0.5f + scrollAddPosX <= scrollBoundWidth * 0.5f)
			{
                OnDragEndRightBottom();
			}
			if (pos.x - scrollAddWidth * 0.5f + scrollAddPosX >= scrollBoundWidth * -0.5f)
			{
				OnDragEndLeftTop();
			}
		}
		else if (dragDir == eScrolUIDragDir.Vertical)
		{
			Vector3 dir = new Vector3(0, stepTargetPosY - pos.y, 0);
			float dis = dir.magnitude;
			dir.Normalize();
			dir = dir * stepMoveSpeed * Time.deltaTime;
			float dis2 = dir.magnitude;
			if (dis2 < dis)
			{
				pos = pos + dir;
			}
			else
			{
				updateMove = false;
				pos.y = stepTargetPosY;
                OnStepStop();
			}
			if (pos.y - scrollAddHeight * 0.5f + scrollAddPosY >= scrollBoundHeight * -0.5f)
			{
				OnDragEndRightBottom();
			}
			if (pos.y + scrollAddHeight * 0.5f + scrollAddPosY <= scrollBoundHeight * 0.5f)
			{
                OnDragEndLeftTop();				
			}
		}
		trans.localPosition = pos;
	}

	public void Clear()
    {
        isStartClear = false;

        scrollAddHeight = scrollHeight;
        scrollAddWidth = scrollWidth;
        scrollAddPosX = scrollStartPosX;            
        scrollAddPosY = scrollStartPosY;
        if (trans == null)
        {
            trans = this.transform;
        }

        // DestroyImmediate removes the child at once, so childCount drops on each pass;
        // Object.Destroy is deferred to the end of the frame, and this loop would not end.
        while (trans.childCount > 0)
        {
            Transform child = trans.GetChild(0);
            GameObject.DestroyImmediate(child.gameObject);
        }

		// Stays hidden until AddDragItem finds the content larger than the panel.
		if(scrollBar != null)
			scrollBar.gameObject.SetActive(false);
	}

	//드래그
	public override void OnDrag(Vector2 _delta)
	{
		if (!scrollEnable)
		{
			return;
		}
		
		if (dragDir == eScrolUIDragDir.Horizontal)
		{
			if (_delta.x == 0)
				return;
			
			Vector3 pos = trans.localPosition;
			pos.x += _delta.x;
					
			// With zero start values, x + width/2 + offset is the content's right edge; pushing it
			// inside the panel's right side clamps it back and marks that end.
			if (pos.x + scrollAddWidth * 0.5f + scrollAddPosX < scrollBoundWidth * 0.5f)
			{
				pos.x = scrollBoundWidth * 0.5f - scrollAddWidth * 0.5f - scrollAddPosX;
				OnDragEndRightBottom();
			}
			else
			{
				// Otherwise the right end counts as left only when the content is wider than the
				// panel, so a short list stays marked at both ends.
				if (scrollAddWidth > scrollBoundWidth)
					OnDragRightBottom();
				else
					OnDragEndRightBottom();
			}
				
			if (pos.x - scrollAddWidth * 0.5f + scrollAddPosX > scrollBoundWidth * -0.5f)
			{				
				pos.x = scrollBoundWidth * -0.5f + scrollAddWidth * 0.5f - scrollAddPosX;
				OnDragEndLeftTop();
			}
			else
			{
				if (scrollAddWidth > scrollBoundWidth)
					OnDragLeftTop();
				else
					OnDragEndLeftTop();
			}
			
			trans.localPosition = pos;
		
			lastDragTime = Time.time;			
			// The halved delta seeds the coast that starts on release.
			lastDelta = _delta.x * 0.5f;
		}
		else if (dragDir == eScrolUIDragDir.Vertical)
		{
			if (_delta.y == 0)
				return;
	
			Vector3 pos = trans.localPosition;
			pos.y += _delta.y;
		
			// Vertical content grows downward, so the bottom edge is tested first and the top edge
			// second.
			if (pos.y - scrollAddHeight * 0.5f + scrollAddPosY > scrollBoundHeight * -0.5f)
			{				
				pos.y = scrollBoundHeight * -0.5f + scrollAddHeight * 0.5f - scrollAddPosY;
				OnDragEndRightBottom();
			}
			else
			{
				if (scrollAddHeight > scrollBoundHeight)
					OnDragRightBottom();
				else
					OnDragEndRightBottom();
			}
				
			if (pos.y + scrollAddHeight * 0.5f + scrollAddPosY < scrollBoundHeight * 0.5f)
			{				
				pos.y = scrollBoundHeight * 0.5f - scrollAddHeight * 0.5f - scrollAddPosY;
				OnDragEndLeftTop();
			}
			else
			{
				if (scrollAddHeight > scrollBoundHeight)
					OnDragLeftTop();
				else
					OnDragEndLeftTop();
			}
			
			trans.localPosition = pos;
		
			lastDragTime = Time.time;			
			lastDelta = _delta.y * 0.5f;
		}

        ScrollPosUpdate();
    }

	//드래그 진행 상태 확인
	public override void OnPress(bool _isDown)
	{
		// A press stops any coast or snap; a release starts one, which Update then runs.
		updateMove = !_isDown;
		
		// Snap targets are computed only when step is above 1.
		if (step > 1)
		{
			Vector3 pos = trans.localPosition;
			if (dragDir == eScrolUIDragDir.Horizontal)
			{
				// Horizontal snap: with zero start values, diff is the content's right edge and
				// one is the cell size, while lastDelta * 3 leads the choice in the drag
				// direction. The first cell boundary beyond diff + speed picks cell i, and the
				// target moves the right edge to that cell's middle. For example, width 600, step
				// 3, x -250 and no delta give diff 350, which picks i = 1, target x -300 and index
				// 1. If no cell matches, the previous target stays.
				float one = scrollAddWidth / step;
				float diff = scrollAddPosX + pos.x + scrollAddWidth * 0.5f;
				float speed = lastDelta * 3;
				for (int i = 0; i < step; ++i)
				{
					if (diff + speed < one * (i + 1))
					{
						stepTargetIndex = step - (i + 1);
						float dis = one * (i + 1) - one * 0.5f - diff;
						// Speed set so the snap takes about 0.1 s whatever the distance.
						stepMoveSpeed = Mathf.Abs(dis) / 0.1f;
						stepTargetPosX = dis + pos.x;
						break;
					}
				}
			}
			else if (dragDir == eScrolUIDragDir.Vertical)
			{
				// Vertical snap works the same way but without the speed lead; with zero start
				// values, diff is the content's top edge. For example, height 600, step 3 and y
				// 250 give i = 1, target y 300 and index 1.
				float one = scrollAddHeight / step;
				float diff = scrollAddPosY + pos.y + scrollAddHeight * 0.5f;
				for (int i = 0; i < step; ++i)
				{
					if (diff < one * (i + 1))
					{
                        stepTargetIndex = step - (i + 1);
						stepTargetPosY = one * (i + 1) - one * 0.5f - diff + pos.y;						
						stepMoveSpeed = Mathf.Abs(stepTargetPosY - pos.y) / 0.1f;
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Jumps to the far end: horizontally the right edge goes to the panel's right side, vertically
	/// the bottom edge goes to the panel's bottom, and the bar is set to 1.
	/// </summary>
	public void endPos()
	{
		if (dragDir == eScrolUIDragDir.Horizontal)
		{
			Vector3 pos = trans.localPosition;
			pos.x = scrollBoundWidth * 0.5f - scrollAddWidth * 0.5f - scrollAddPosX;
			trans.localPosition = pos;
		}
		else if (dragDir == eScrolUIDragDir.Vertical)
		{
			Vector3 pos = trans.localPosition;
			pos.y = scrollBoundHeight * -0.5f + scrollAddHeight * 0.5f - scrollAddPosY;
			trans.localPosition = pos;
		}

		if (scrollBar != null)
			scrollBar.value = 1.0f;
	}

    //드래그 항목 추가
	public void AddDragItem(GameObject _obj)
	{
        // The object must carry a ScrollUIItem and a BoxCollider; the collider's size is taken as
        // the item's extent.
        ScrollUIItem dragItem = _obj.GetComponent<ScrollUIItem>();
        dragItem.parentScrollUI = this;

		Vector3 pos = _obj.transform.localPosition;
        Vector3 scale = _obj.transform.localScale;
        _obj.transform.parent = this.transform;
        _obj.transform.localScale = scale;
        
		
		BoxCollider coll = _obj.GetComponent<BoxCollider>();
		
		if (dragDir == eScrolUIDragDir.Horizontal)
		{
			// Places the item's centre after the content so far; for example, with scrollWidth 0,
			// colliders 100 wide land at 50, 150, 250, plus their own local x.
			pos.x += scrollAddWidth + coll.size.x * 0.5f;	
		}
        else if (dragDir == eScrolUIDragDir.Vertical)
		{		
			pos.y -= scrollAddHeight + coll.size.y * 0.5f;
		}		
		
		_obj.transform.localPosition = pos;
		
		scrollAddHeight += coll.size.y;	
		scrollAddWidth += coll.size.x;
		scrollAddPosX += coll.size.x * 0.5f;
		scrollAddPosY -= coll.size.y * 0.5f;

		// A drag by the whole content size pushes far toward the start, so OnDrag's clamps realign
		// the list to its left or top after every addition; the call also updates lastDelta and
		// lastDragTime.
		OnDrag(new Vector2(scrollAddWidth, -scrollAddHeight)); //리스트 한줄 늘어갈때마다 정렬해줌.			
		
		if (scrollBar != null)
		{
			if (dragDir == eScrolUIDragDir.Horizontal)
			{
				// The bar shows only when the content is larger than the panel; for example, 640 /
				// 1280 = 0.5 shows it.
				float per = scrollBoundWidth / scrollAddWidth;
				per = Mathf.Clamp01(per);
				
				scrollBar.gameObject.SetActive(per < 1);
                per = (per == 0 ? 1 : per);
			}
			else
			{
				float per = scrollBoundHeight / scrollAddHeight;
				per = Mathf.Clamp01(per);									
						
				scrollBar.gameObject.SetActive(per < 1);
                per = (per == 0 ? 1 : per);
			}						
		}				
	}	

	public virtual void OnDragEndLeftTop()
	{
		if (eventRecvTarget == null || isLeftTopEnd == true)
		{
			return;
		}
		
		isLeftTopEnd = true;
		eventRecvTarget.SendMessage("OnDragEndLeftTop", this.gameObject, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void OnDragEndRightBottom()
	{
		if (eventRecvTarget == null || isRightBottomEnd == true)
		{
			return;
		}
		
		isRightBottomEnd = true;
		eventRecvTarget.SendMessage("OnDragEndRightBottom", this.gameObject, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void OnDragLeftTop()
	{
		if (eventRecvTarget == null || isLeftTopEnd == false)
		{
			return;
		}
		
		isLeftTopEnd = false;
		eventRecvTarget.SendMessage("OnDragLeftTop", this.gameObject, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void OnDragRightBottom()
	{
		if (eventRecvTarget == null || isRightBottomEnd == false)
		{
			return;
		}
		
		isRightBottomEnd = false;
		eventRecvTarget.SendMessage("OnDragRightBottom", this.gameObject, SendMessageOptions.DontRequireReceiver);
	}	

	void OnStepStop()
	{
		// No snap event is sent in free-coasting mode.
		if (eventRecvTarget == null || step == 0)
		{
			return;
		}
		
		eventRecvTarget.SendMessage("OnStepStop", stepTargetIndex, SendMessageOptions.DontRequireReceiver);
	}

    // Scroll위치 업데이트
	void ScrollPosUpdate()
	{
		if (scrollBar == null)
			return;
		
		if (dragDir == eScrolUIDragDir.Horizontal)
		{			
			// Offset from the start position; divided by the overflow, the start maps to 0 and the
			// far end to 1, as endPos sets it.
			float scrollPos = (scrollAddWidth * 0.5f - scrollBoundWidth * 0.5f - scrollAddPosX) - trans.localPosition.x;
			float value = scrollPos / (scrollAddWidth - scrollBoundWidth);
			
			scrollBar.value = value;	//Scroll 바 계속 탐지하고 있다가 0~1 사이 값이 변할 경우 position 도 같이 변함.
		}
		else
		{
			// Offset from the top-aligned position, divided by the overflow. For example, height
			// 1600, bound 960 and zero start values put the top-aligned y at 480, so y 800 gives
			// 320 / 640 = 0.5.
			float scrollPos = trans.localPosition.y - (scrollBoundHeight * 0.5f - scrollAddHeight * 0.5f - scrollAddPosY);
			float value = scrollPos / (scrollAddHeight - scrollBoundHeight);
			
			scrollBar.value = value;	//Scroll 바 계속 탐지하고 있다가 0~1 사이 값이 변할 경우 position 도 같이 변함.
		}
	}

    // 단계별 좌측상단 위치로
	void OnLeftTopOnStepMove()
	{
		// Drags toward the start by the remainder of the average item size, which is the content
		// size over the child count. For example, npos 450 with 200 per child gives 450 % 200 =
		// 50, while an exact multiple drags a full 200.
		Vector2 pos = Vector2.zero;
		if (dragDir == eScrolUIDragDir.Horizontal)
		{			
			float npos = scrollBoundWidth * -0.5f + scrollAddWidth * 0.5f - scrollAddPosX - trans.localPosition.x;
			float scroll = scrollAddWidth / trans.childCount;
			pos.x = npos % scroll;
			pos.x = pos.x > 0 ? pos.x : scroll;
		}
		else
		{
			float npos = scrollBoundHeight * -0.5f + scrollAddHeight * 0.5f - scrollAddPosY - trans.localPosition.y;
			float scroll = scrollAddHeight / trans.childCount;
			pos.y = npos % scroll - scroll;
			pos.y = pos.y < 0 ? pos.y : -(scroll);
		}
		
		OnDrag(pos);
    }

    // 단계별 우측하당 위치로
    void OnRightBottomOnStepMove()
	{
		// Mirror of the start-ward move: it drags toward the far end by the amount needed to reach
		// the next item boundary; for example, npos 450 with 200 per child drags -150, reaching
		// 600.
		Vector2 pos = Vector2.zero;
		if (dragDir == eScrolUIDragDir.Horizontal)
		{			
			float npos = scrollBoundWidth * -0.5f + scrollAddWidth * 0.5f - scrollAddPosX - trans.localPosition.x;
			float scroll = scrollAddWidth / trans.childCount;
			pos.x = npos % scroll - scroll;
			pos.x = pos.x < 0 ? pos.x : -scroll;
		}
		else
		{
			float npos = scrollBoundHeight * -0.5f + scrollAddHeight * 0.5f - scrollAddPosY - trans.localPosition.y;
			float scroll = scrollAddHeight / trans.childCount;
			pos.y = npos % scroll;
			pos.y = pos.y > 0 ? pos.y : scroll;
		}
		
		OnDrag(pos);
    }
    #region [ 콜백 함수 모음 ]
    /// <summary>
    /// Both callbacks just run the matching step move.
    /// </summary>
    void OnSrollLeftClick()
	{
        OnLeftTopOnStepMove();		
    }

	void OnSrollRightClick()
	{
        OnRightBottomOnStepMove();
    }
    #endregion
}
