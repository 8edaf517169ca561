/*
 * Pages a row of child items one panel width or height at a time in response to swipes.
 * AddDragItem places each item after the earlier ones and grows the running content size and
 * offset, which MoveScroll then uses to keep the content over the panel. OnPress and OnDrag
 * collect a swipe. On release, MoveHorizontal or MoveVertical shift by one full bound and
 * StartMoveScroll animates there, unless the drag pushed the touch past scrollOutWidth or
 * scrollOutHeight and picked an item. Arriving at or leaving either end is reported to
 * eventRecvTarget through SendMessage, once per change, and Clear empties the list and resets its
 * totals.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ScrollDragUI : ScrollDragUIItem
{
    /// <summary>
    /// Clear copies this panel's view size into scrollBoundWidth and scrollBoundHeight, so it must
    /// be set before Clear is called.
    /// </summary>
    public UIPanel parentPanelUI;
	public UIProgressBar scrollBar;             // Scroll 위치를 보여줄 프로그레스바 (ScrollUI 가 Place Object 형식일때에만 작동하여 수작업으로 텍스쳐 작동)
    public float scrollWidth;					// Scroll 폭
	public float scrollHeight;					// Scroll 높이
	
	public float scrollStartPosX;				//최초 시작 위치 X
	public float scrollStartPosY;				//최초 시작 위치 Y

	public float scrollOutWidth;                // 드래그 강제 폭
	public float scrollOutHeight;               // 드래그 강제 높이

    /// <summary>
    /// Running content height: it starts at scrollHeight and grows by each added item's size.y.
    /// </summary>
    private float scrollAddHeight;				//Scroll 높이
    private float scrollAddWidth;				//Scroll 폭

    /// <summary>
    /// Running offset used by the edge tests: it starts at scrollStartPosX and grows by half of
    /// each item's width, so with zero start values it equals half the content width.
    /// </summary>
    private float scrollAddPosX;
    private float scrollAddPosY;				//최초 위치 + 드래그 떨어진 위치

    public enum eScrolDragUIDir
    {
        Horizontal,
        Vertical
    }

	private Transform trans;

    public eScrolDragUIDir dragDir = eScrolDragUIDir.Vertical;	// 드래그 방향

    /// <summary>
    /// Clear sets this to false so that a later Start does not wipe totals that Clear and
    /// AddDragItem have already built.
    /// </summary>
    private bool isStartClear = true;

    public float scrollBoundWidth = 640;        // 드래그 영역
    public float scrollBoundHeight = 960;       // 드래그 영역

    /// <summary>
    /// Compared with the absolute swipe total at release; for example, a 15-unit swipe with the
    /// default of 20 does not page.
    /// </summary>
    public float scrollCheckDistance = 20;		// 드래그 로보틱스 (move(speed)값이 해당 값(scrollCheckDistance)보다 작으면 드래그 안됨, 큰 경우만 드래그 됨)

    /// <summary>
    /// True while StartMoveScroll runs; MoveHorizontal and MoveVertical return early, so a second
    /// swipe during the 0.5 s animation is dropped.
    /// </summary>
    private bool isDragMove;                    // 드래그 이동 중일때만 true

    /// <summary>
    /// Set once the drag pushes the touch past the scrollOut limit; the release then skips paging.
    /// </summary>
    private bool m_is_ActiveSelect;             // 드래그 확장된 항목 선택
    private ScrollDragUIItem m_select_item;

    /// <summary>
    /// Scales touch x to a 960-wide reference; for example, on a 1920-wide screen this is 0.5.
    /// </summary>
    private float resolution_width = (((float)960) / ((float)Screen.width));   // 해상도 대비 짬뽕하여 Count값 계산
    private float resolution_height = (((float)640) / ((float)Screen.height)); // 해상도 대비 짬뽕하여 Count값 계산
    /// <summary>
    /// Swipe total since the press, summed in OnDrag and read on release.
    /// </summary>
    private Vector2 m_mouse_move_position = new Vector2(0.0f, 0.0f);

    public GameObject eventRecvTarget;          // 이벤트 메세지를 받을 대상 (pop_Infomation)

    /// <summary>
    /// Edge flags: each is true after its end event was sent, so end and leave events are sent only
    /// when the state changes.
    /// </summary>
    protected bool isLeftTopEnd;                //끝 위치가 상당에 있는지
    protected bool isRightBottomEnd;            //끝 위치가 하당에 있는지

    /// <summary>
    /// Seeds the running totals from the inspector values, unless Clear has already done so.
    /// </summary>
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
    public void Clear()
    {
        isStartClear = false;

        scrollAddHeight = scrollHeight;
        scrollAddWidth = scrollWidth;
        scrollAddPosX = scrollStartPosX;
        scrollAddPosY = scrollStartPosY;

        scrollBoundWidth = parentPanelUI.GetViewSize().x;
        scrollBoundHeight = parentPanelUI.GetViewSize().y;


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
        if (scrollBar != null)
            scrollBar.gameObject.SetActive(false);
    }

    //드래그 끝 탐지
    public virtual void OnDragEndLeftTop()
	{
		// Sends the end event only on the first arrival; OnDragLeftTop clears the flag when the
		// content leaves that end, so the next arrival is sent again.
		if (eventRecvTarget == null || isLeftTopEnd == true)
		{
			return;
		}
		
		isLeftTopEnd = true;
		eventRecvTarget.SendMessage("OnDragEndLeftTop", this.gameObject, SendMessageOptions.DontRequireReceiver);
	}

    //드래그 끝 탐지2 (우측 하단)
	public virtual void OnDragEndRightBottom()
	{
		if (eventRecvTarget == null || isRightBottomEnd == true)
		{
			return;
		}
		
		isRightBottomEnd = true;
		eventRecvTarget.SendMessage("OnDragEndRightBottom", this.gameObject, SendMessageOptions.DontRequireReceiver);
	}

    //드래그 왼쪽 위치 확인
	public virtual void OnDragLeftTop()
	{
		// The leave event is sent only if an end event was sent before, so the two always
		// alternate.
		if (eventRecvTarget == null || isLeftTopEnd == false)
		{
			return;
		}
		
		isLeftTopEnd = false;
		eventRecvTarget.SendMessage("OnDragLeftTop", this.gameObject, SendMessageOptions.DontRequireReceiver);
	}

    //드래그 오른쪽 하단 위치 확인
	public virtual void OnDragRightBottom()
	{
		if (eventRecvTarget == null || isRightBottomEnd == false)
		{
			return;
		}
		
		isRightBottomEnd = false;
		eventRecvTarget.SendMessage("OnDragRightBottom", this.gameObject, SendMessageOptions.DontRequireReceiver);
	}

    //드래그 진행 상태 확인
    public override void OnPress(bool _isDown)
	{
        // isDown is inherited from ScrollDragUIItem; items forward their presses to this override,
        // so the value tracks the whole list.
        isDown = _isDown;

        if (_isDown == true)
        {
            // Each press starts a new swipe total and clears any pick left from the last gesture.
            m_mouse_move_position = Vector2.zero;
            m_is_ActiveSelect = false;

            RaycastHit hit = new RaycastHit();
            // Remembers the item under the first touch, so that a drag past the scrollOut limit
            // can select it.
            if (UICamera.Raycast(TouchDefine.GetTouchPos(0), out hit) == true)
            {
                m_select_item = hit.collider.GetComponent<ScrollDragUIItem>();
            }
        }
        else
        {
            m_select_item = null;

            // Paging uses only the dragDir axis of the swipe total; the other component is
            // ignored.
            if (m_is_ActiveSelect == false)
            {
                if (dragDir == eScrolDragUIDir.Horizontal)
                {
                    MoveHorizontal(m_mouse_move_position.x);
                }
                else
                {
                    MoveVertical(m_mouse_move_position.y);
                }
            }
        }
    }

    public override void OnDrag(Vector2 _delta)
    {
        // Sums every delta, scaled by SYDefine.resolution_height, even after an item is picked;
        // the total is read on release only when no item was picked.
        m_mouse_move_position += _delta * SYDefine.resolution_height;
        if (m_is_ActiveSelect == false)
        {
            // In vertical mode the touch x is tested against scrollOutWidth, and in horizontal
            // mode the touch y against scrollOutHeight. For example, touch x 1500 on a 1920-wide
            // screen gives 750, which reaches a limit of 700 and picks the item.
            Vector3 touch_pos = TouchDefine.GetTouchPos(0);
            float moveValue = touch_pos.x * resolution_width;
            float outValue = scrollOutWidth;
            if (dragDir == eScrolDragUIDir.Horizontal)
            {
                moveValue = touch_pos.y * resolution_height;
                outValue = scrollOutHeight;
            }
            // A limit of 0 or less turns picking off; once set, m_is_ActiveSelect stays true until
            // the next press.
            if (outValue > 0 && moveValue >= outValue)
            {
                m_is_ActiveSelect = true;

                if (m_select_item != null)
                {
                    m_select_item.OnItemSelect();
                }
            }


        }
    }

    IEnumerator StartMoveScroll(Vector3 _targetPosition)
    {
        float startTime = Time.time;
        float endTime = 0.5f;

        isDragMove = true; 

        Vector3 localPosition = trans.localPosition;
        // Each frame hands Define_Action.Position.Action the time since start, the 0.5 s length,
        // the target and the start position, and stops when it returns false.
        while (true)
        {            
            float time = Time.time - startTime;

            if (Define_Action.Position.Action(trans, time, endTime, _targetPosition, localPosition) == false)
            {
                isDragMove = false;
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Clamps one axis so the content stays over the panel and sends edge events. With zero start
    /// values and horizontal items, _moveAxis + _addSize/2 + _addPos is the content's right edge
    /// and _moveAxis - _addSize/2 + _addPos is its left edge. For example, content 1280 wide with
    /// offset 640 in a 640 bound keeps x within -960 to -320.
    /// </summary>
    float MoveScroll(float _moveAxis, float _fixedAxis, float _addSize, float _addPos, float _boundSize)
    {
        if (_moveAxis + _addSize * 0.5f + _addPos < _boundSize * 0.5f)
        {
            _moveAxis = _boundSize * 0.5f - _addSize * 0.5f - _addPos;
            OnDragEndRightBottom();
        }
        else
        {
            ScrollCallBackFunction(_addSize, _boundSize);
        }
        // This test runs after the first one, so when the content is shorter than the bound this
        // clamp wins and both end events are sent.
        if (_moveAxis - _addSize * 0.5f + _addPos > _boundSize * -0.5f)
        {
            _moveAxis = _boundSize * -0.5f + _addSize * 0.5f - _addPos;
            OnDragEndLeftTop();
        }
        else
        {
            OnDragLeftTop();
        }

        return _moveAxis;
    }

    // 콜백 함수
    void ScrollCallBackFunction(float _addSize, float _boundSize)
    {
        // Inside the far limit, the far end counts as left only when the content is larger than
        // the bound; a short list stays marked as ended.
        if (_addSize > _boundSize)
            OnDragRightBottom();
        else
            OnDragEndRightBottom();
    }

    // 가로 스크롤
    void MoveHorizontal(float _deltaX)
    {
        // A zero total is a tap, not a swipe.
        if (_deltaX == 0 || isDragMove == true)
            return;

        if (Mathf.Abs(_deltaX) < scrollCheckDistance)
            return;

        Vector3 localPosition = trans.localPosition;

        // Moves a whole panel width in the swipe's direction; for example, a +60 swipe in a 640
        // bound targets x + 640 before clamping.
        localPosition.x += _deltaX > 0 ? scrollBoundWidth : -scrollBoundWidth;
        localPosition.x = MoveScroll(localPosition.x, localPosition.y, scrollAddWidth, scrollAddPosX, scrollBoundWidth);

        StartCoroutine(StartMoveScroll(localPosition));
    }
    // 세로 스크롤
    void MoveVertical(float _deltaY)
    {
        if (_deltaY == 0 || isDragMove == true)
        {
            return;
        }

        if (Mathf.Abs(_deltaY) < scrollCheckDistance)
            return;

        Vector3 localPosition = trans.localPosition;

        localPosition.y += _deltaY > 0 ? scrollBoundHeight : -scrollBoundHeight;
        localPosition.y = MoveScroll(localPosition.y, localPosition.x, scrollAddHeight, scrollAddPosY, scrollBoundHeight);

        StartCoroutine(StartMoveScroll(localPosition));
    }

    //드래그 항목 추가
    public void AddDragItem(GameObject _obj)
	{
        // The object must carry a ScrollDragUIItem, whose size gives the item's extent; its
        // parentScrollUI is set to this list so that its input reaches OnPress and OnDrag here.
        ScrollDragUIItem dragItem = _obj.GetComponent<ScrollDragUIItem>();
        dragItem.parentScrollUI = this;

		Vector3 pos = _obj.transform.localPosition;
        // The local scale is read before reparenting and written back after, so the object keeps
        // the local scale it had.
        Vector3 scale = _obj.transform.localScale;
        _obj.transform.parent = this.transform;
        _obj.transform.localScale = scale;

        if (dragDir == eScrolDragUIDir.Horizontal)
		{
			// Places the item's centre after the content so far; for example, with scrollWidth 0,
			// items 100 wide land at 50, 150, 250, plus their own local x.
			pos.x += scrollAddWidth + dragItem.size.x * 0.5f;
		}
        else if (dragDir == eScrolDragUIDir.Vertical)
		{		
			pos.y -= scrollAddHeight + dragItem.size.y * 0.5f;
		}		
		
		_obj.transform.localPosition = pos;
		
		// Both totals grow whatever dragDir is; only the one on the scroll axis feeds the edge
		// tests.
		scrollAddHeight += dragItem.size.y;	
		scrollAddWidth += dragItem.size.x;
		scrollAddPosX += dragItem.size.x * 0.5f;
		scrollAddPosY -= dragItem.size.y * 0.5f;

        // 추가된 항목에 따라 갱신
        Vector3 localPosition = trans.localPosition;
        // Passing the whole content size as the position pushes far toward the start, so the clamp
        // leaves the content aligned to its start. For example, horizontal content 1280 wide with
        // offset 640 in a 640 bound gives x = -320, which puts the left edge on the panel's left
        // side.
        if (dragDir == eScrolDragUIDir.Horizontal)
        {
            localPosition.x = MoveScroll(scrollAddWidth, localPosition.y, scrollAddWidth, scrollAddPosX, scrollBoundWidth);
        }
        else if (dragDir == eScrolDragUIDir.Vertical)
        {
            localPosition.y = MoveScroll(-scrollAddHeight, localPosition.x, scrollAddHeight, scrollAddPosY, scrollBoundHeight);
        }
        trans.localPosition = localPosition;

        if (scrollBar != null)
		{
			if (dragDir == eScrolDragUIDir.Horizontal)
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
}
