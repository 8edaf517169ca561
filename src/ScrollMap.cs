using UnityEngine;

public class ScrollMap : ScrollMapItem 
{
	/// <summary>
	/// limitWidth is half of (scrollWidth - this), e.g. 2272 wide gives a range of -568 to 568.
	/// </summary>
	public float scrollBoundWidth = 1136; 	// ScrollMap의 스크롤 가능 단위
	public float scrollBoundHeight = 640;	// ScrollMap의 스크롤 가능 단위
	
	public float scrollWidth;				// ScrollMap의 가변 가능한 총 폭
	public float scrollHeight;				// ScrollMap의 가변 가능한 총 높이

	public float stopWaitTime = 0.1f;
	public float duration = 2.0f;			// duration이 높을 수록 더 오래 가속됨.
	
	private float scrollAddHeight;			// 추가되는 높이
	private float scrollAddWidth;			// 추가되는 폭
	private float limitWidth;				// 이동 가능한 최대 폭
	private float limitHeight;				// 이동 가능한 최대 높이
	private bool scrollEnable = true;		// 스크롤 가능한상태인지 아닌지.

	// 가변 관련
	private float lastDragTime;				// 가장 마지막에 드래그 된 타임
	private float lastDelta;				// 마지막 드래그 된 델타
	private bool updateMove;				// 업데이트에서 무브 될것인지 아닌지 체크
	
	// step 관련
	public int step;						// 스텝 선택 ScrollMap : 0, MissionWorldMap : 1
	private int stepTargetIndex;			// 이동되어야 할 스텝 인덱스
	private float stepTargetPosX;			// 이동되어야 할 x의 위치
	private float stepTargetPosY;			// 이동되어야 할 y의 위치
	
	private float stepMoveSpeed;			// steop 이 바뀌었을때 이동될 속도
	
	private Transform trans;				// 이 스크립트가 붙어있는 transform
	private Transform transTk2d;			// tk2d 관련 스와이프 РР
	
	// Use this for initialization
	public void init(Vector3 _pos, Transform _transTk2d)
	{
		transTk2d = _transTk2d;			// tk2d 관련 스와이프 РР
		init(_pos);
	}
	
	/// <summary>
	/// Moves the map by -_pos from where it stands now, clamped, so the given point is brought
	/// toward the view centre.
	/// </summary>
	public void init(Vector3 _pos) 
	{
		scrollAddHeight = scrollHeight;
		scrollAddWidth = scrollWidth;
		
		// Half the overflow, since the map is clamped symmetrically around zero on each axis.
		limitWidth = (scrollWidth - scrollBoundWidth) * 0.5f;		// 총 크기 - 스크롤 가능 부분 : 좌측 우측에 념치는 부분
		limitHeight = (scrollHeight - scrollBoundHeight) * 0.5f;	// 총 크기 - 스크롤 가능 부분 : 상단하단의 넘치는 부분
		
		trans = transform;
		Vector3 pos = trans.localPosition;

		pos.x -= _pos.x;
		pos.y -= _pos.y;
		if (pos.x < -limitWidth) pos.x = -limitWidth;
		if (pos.x > limitWidth)  pos.x = limitWidth;
		if (pos.y > limitHeight) pos.y = limitHeight;
		if (pos.y < -limitHeight) pos.y = -limitHeight;
		trans.localPosition = pos;
		
		if (transTk2d != null)
		{
			// The second transform is always given the same position, so both layers scroll
			// together.
			transTk2d.localPosition = pos;
		}
	}

	/// <summary>
	/// Unlike init, this sets an absolute position rather than one relative to the current one.
	/// </summary>
	public void SetPoint(Vector3 _pos)
	{
		Vector3 pos = trans.localPosition;
		pos.x = -_pos.x;
		pos.y = -_pos.y;

		if (pos.x < -limitWidth) pos.x = -limitWidth;
		if (pos.x > limitWidth)  pos.x = limitWidth;
		if (pos.y > limitHeight) pos.y = limitHeight;
		if (pos.y < -limitHeight) pos.y = -limitHeight;

		trans.localPosition = pos;

		if (transTk2d != null)
		{
			transTk2d.localPosition = pos;
		}
	}
	
	private void StepZeroUpdate()
	{
		Vector3 pos = trans.localPosition;
		// Rounding keeps the map on whole units while it glides.
		pos.x = Mathf.Round(pos.x);
		pos.y += lastDelta;
		pos.y = Mathf.Round(pos.y);
		
		if (pos.x < -limitWidth)
		{
			pos.x = -limitWidth;
			updateMove = false;
		}
		if (pos.x > limitWidth)
		{
			pos.x = limitWidth;
			updateMove = false;
		}
		if (pos.y > limitHeight)
		{
			pos.y = limitHeight;
			updateMove = false;
		}
		if (pos.y < -limitHeight)
		{
			pos.y = -limitHeight;
			updateMove = false;
		}

		// Decays by duration × deltaTime each frame, e.g. 2 × 0.016 takes off 3.2% per frame;
		// movement stops once it falls below 0.1.
		lastDelta = lastDelta - (lastDelta * duration * Time.deltaTime);
		if (Mathf.Abs(lastDelta) < 0.1F) 
		{
			updateMove = false;
		}
		
		trans.localPosition = pos;
		
		if (transTk2d != null)
		{
			transTk2d.localPosition = pos;
		}
	}
	
	/// <summary>
	/// Moves toward the step target at stepMoveSpeed units per second and snaps onto it once the
	/// next step would reach or pass it.
	/// </summary>
	private void StepUpdate()
	{
		Vector3 pos = trans.localPosition;
		Vector3 dir = new Vector3(stepTargetPosX - pos.x, stepTargetPosY - pos.y, 0);
		float distance = dir.magnitude;
		dir.Normalize();
		dir = dir * stepMoveSpeed * Time.deltaTime;
		float distanceMove = dir.magnitude;
		
		if (distanceMove < distance)
		{
			pos += dir;
		}
		else
		{
			updateMove = false;
			pos.x = stepTargetPosX;
			pos.y = stepTargetPosY;
		}
		
		trans.localPosition = pos;
		
		if (transTk2d != null)
		{
			transTk2d.localPosition = pos;
		}		
	}

	/// <summary>
	/// Empty on purpose: the root map has no parent to forward to and plays no click sound.
	/// </summary>
	public override void OnPress(bool _isDown)
	{
	}
	
	public override void OnDrag(Vector2 _delta)
	{
		if (!scrollEnable) return;
		
		Vector3 pos = trans.localPosition;
		pos.y += _delta.y;
		pos.x += _delta.x;
		
		if (pos.x < -limitWidth) pos.x = -limitWidth;
		if (pos.x > limitWidth) pos.x = limitWidth;
		if (pos.y > limitHeight) pos.y = limitHeight;
		if (pos.y < -limitHeight) pos.y = -limitHeight;
		
		trans.localPosition = pos;
		
		if (transTk2d != null)
		{
			transTk2d.localPosition = pos;
		}
		
		lastDragTime = Time.time;
		// Only the vertical drag seeds the glide that StepZeroUpdate applies.
		lastDelta = _delta.y * 0.5f;
	}
}
